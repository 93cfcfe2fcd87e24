/*
 * Handles events from the device engine and the model factory inside the partial AStoreCore class.
 * The device-engine handlers treat the head of _installList as the item being sideloaded or
 * installed. They map progress into DownloadManager, record error messages, remove finished or
 * failed items, show popups, and continue the queue through ShootWaitingItem and DoNextInstallJob.
 * Popup requests from the engine lead to device selection, a kill-process prompt whose answer goes
 * back to the engine, or a Windows Mobile install job. Model-factory completion handlers wrap each
 * result in ModelLoadedEventArgs, tag it with an AStoreServiceRequest value, and pass it to
 * ShootModelLoaded; the store-common handler first sets the three purchase-method flags.
 */
#pragma warning disable 1998
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using System;
using System.Linq;
using System.Windows;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract partial class AStoreCore
    {
        #region Handler

        /// <summary>
        /// Reacts to sideloading progress and results for the item at index 0 of _installList. The
        /// whole switch is inside a try, so an exception from the download manager, popup or
        /// refresh calls is logged and not thrown back to the device engine.
        /// </summary>
        private void _deviceEngine_AStoreSideloadingHandler(object sender, AStoreSideloadingEventArgs args)
        {
            // Events are dropped while no phone is connected, unless the error itself is
            // Disconnect or DeviceNotConnected, so that connection failures still reach the user.
            // An empty install list also returns here, which keeps _installList[0] below from
            // throwing.
            if ((CurrentSelectPhoneStatus != SelectedPhoneStatus.DeviceConnected && args.Error != AStoreInstallError.DeviceNotConnected && args.Error != AStoreInstallError.Disconnect) || _installList.Count == 0)
            {
                return;
            }
            // The head item and its key are captured before any branch removes the item, so later
            // refreshes, error messages and the TnbYn/RentalYn checks still use the right entry.
            var downloadItem = _installList[0];
            var key = downloadItem.Key;
            try
            {
                switch (args.Status)
                {
                    case AStoreInstallStatus.Sideloading:
                        // Progress is scaled differently by origin: with args.Progress at 30, a My
                        // Downloads item shows 60 (times 2) and any other item shows 80 (plus 50).
                        if (downloadItem.IsFromMyDownloads)
                            DownloadManager.UpdateDownloadValue(key, args.Progress * 2);
                        else
                            DownloadManager.UpdateDownloadValue(key, args.Progress + 50);
                        break;
                    case AStoreInstallStatus.SideloadingSuccess:
                        // Temporary package files are deleted on success for every device type,
                        // before the device check below.
                        _localDataEngine.DeleteTempPackageFiles();
                        // Only Windows Mobile and Android devices complete the download and drop
                        // the head item here. For other device types the item stays in
                        // _installList and the download is not marked complete in this handler.
                        if (AStoreDeviceEngineUtil.IsWindowsMobileDevice() || AStoreDeviceEngineUtil.IsAndroidDevice())
                        {
                            DownloadManager.DownloadComplete(key);
                            RemoveCurrentInstallItem();
                        }
                        
                        // For items flagged TnbYn or RentalYn, the limited My Downloads list is
                        // refreshed, and the current page is reloaded only when it is a detail or
                        // purchase-history view.
                        if (downloadItem.TnbYn || downloadItem.RentalYn)
                        {
                            RefreshMyDownloadsForLimited();

                            if (GetCurrentPageVM() is DetailInfoFrameViewModel || GetCurrentPageVM() is PurchaseHistoryListViewModel)
                            {
                                RefreshCurrentPage();
                            }
                        }

                        break;
                    case AStoreInstallStatus.SideloadingFail:
                        _localDataEngine.DeleteTempPackageFiles();
                        // The head item is removed before the popup opens, so the queue no longer
                        // holds it when DoNextInstallJob runs from the popup callback.
                        if (AStoreDeviceEngineUtil.IsWindowsMobileDevice() || AStoreDeviceEngineUtil.IsAndroidDevice())
                        {
                            RemoveCurrentInstallItem();

                            // Both values start as generic install-error defaults, and each error
                            // case overwrites both. The message is stored on the download item
                            // before the popup opens.
                            var message = string.Empty;
                            var popupType = AStoreMessageBoxNormal.InstallError;
                            // In this branch only Disconnect, DeviceNotConnected and LackMemory
                            // get their own popup, and all other errors, including UserCanceled,
                            // fall to the generic install error. No case here calls
                            // CloseWaitingInstallJobs or refreshes My Downloads.
                            if (args.Error == AStoreInstallError.Disconnect)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because device is disconnected!");
                                message = StringResource.AQuavilorApps125;
                                popupType = AStoreMessageBoxNormal.DisconnectError;
                            }
                            else if (args.Error == AStoreInstallError.DeviceNotConnected)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because device connection is invalid!");
                                message = StringResource.AQuavilorApps157;
                                popupType = AStoreMessageBoxNormal.InvalidConnection;
                            }
                            else if (args.Error == AStoreInstallError.LackMemory)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because memory is insufficient!");
                                message = StringResource.AQuavilorApps127;
                                popupType = AStoreMessageBoxNormal.InsufficientMemoryError;
                            }
                            else
                            {
                                AStoreLogger.Error(string.Format("[AStoreCore] Failed to sideloading because : {0}!", args.Error.ToString()));
                                message = StringResource.FailedToInstall;
                                popupType = AStoreMessageBoxNormal.InstallError;
                            }

                            DownloadManager.UpdateErrorMessage(key, message);
                            // The next install job starts only from the popup callback, so the
                            // queue waits until the popup reports a result.
                            OpenMessageLayerPopup(popupType, result =>
                            {
                                DoNextInstallJob();
                            });
                        }
                        else
                        {
                            // For other device types, Disconnect, DeviceNotConnected,
                            // ExceedMaxAppCount and LackMemory also call CloseWaitingInstallJobs.
                            // UserCanceled, the DRM, rights and hacking errors, and unlisted
                            // errors leave waiting jobs in place.
                            RemoveCurrentInstallItem();

                            var message = string.Empty;
                            var popupType = AStoreMessageBoxNormal.InstallError;

                            // UserCanceled is the only case in this chain that writes no log entry
                            // apart from the DRM and hacking cases below.
                            if (args.Error == AStoreInstallError.UserCanceled)
                            {
                                message = StringResource.AQuavilorApps126;
                                popupType = AStoreMessageBoxNormal.UserCancelError;
                            }
                            else if (args.Error == AStoreInstallError.Disconnect)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because device is disconnected!");
                                message = StringResource.AQuavilorApps125;
                                popupType = AStoreMessageBoxNormal.DisconnectError;

                                CloseWaitingInstallJobs();
                            }
                            else if (args.Error == AStoreInstallError.DeviceNotConnected)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because device is not connected!");
                                message = StringResource.AQuavilorApps157;
                                popupType = AStoreMessageBoxNormal.InvalidConnection;

                                CloseWaitingInstallJobs();
                            }
                            else if (args.Error == AStoreInstallError.ExceedMaxAppCount)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because exceeded max installation count!");
                                message = StringResource.AQuavilorApps128;
                                popupType = AStoreMessageBoxNormal.ExceedMaxAppCountError;

                                CloseWaitingInstallJobs();
                            }
                            else if (args.Error == AStoreInstallError.LackMemory)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because memory is insufficient!");
                                message = StringResource.AQuavilorApps127;
                                popupType = AStoreMessageBoxNormal.InsufficientMemoryError;

                                CloseWaitingInstallJobs();
                            }
							else if (args.Error == AStoreInstallError.RightsIssueError)
                            {
							    message = StringResource.AQuavilorApps137;
                                popupType = AStoreMessageBoxNormal.LicenseFileError;
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because license file is invalid!");
                            }
                            else if (args.Error == AStoreInstallError.DrmNetworkError)
                            {
                                // A DRM network failure is shown with the general network-error
                                // text and popup, not an install-specific one.
                                message = StringResource.CNetworkErrorDesc;
                                popupType = AStoreMessageBoxNormal.NetworkError;
                            }
                            else if (args.Error == AStoreInstallError.DrmErrorWithRefund)
                            {
                                // This case stores a fixed literal, not a StringResource entry, as
                                // the item's error message.
                                message = "DRM_Error_Null_Request_ID";
                                popupType = AStoreMessageBoxNormal.DrmErrorWithRefund;
                            }
                            else if (args.Error == AStoreInstallError.HackingError)
                            {
                                // HackingError produces the same message and popup as the fallback
                                // case that follows, and it is not logged.
                                message = StringResource.FailedToInstall;
                                popupType = AStoreMessageBoxNormal.InstallError;
                            }
                            else
                            {
                                message = StringResource.FailedToInstall;
                                popupType = AStoreMessageBoxNormal.InstallError;
                            }

                            DownloadManager.UpdateErrorMessage(key, message);
                            // Unlike the Windows Mobile/Android branch, this branch also refreshes
                            // the failed item in My Downloads before the popup.
                            RefreshMyDownloadsItem(downloadItem, false);
                            OpenMessageLayerPopup(popupType, result =>
                            {
                                DoNextInstallJob();
                            });

                            // This refresh runs right after the popup opens, without waiting for
                            // its callback, so the limited list and current page update while the
                            // popup is still up.
                            if (downloadItem.TnbYn || downloadItem.RentalYn)
                            {
                                RefreshMyDownloadsForLimited();

                                if (GetCurrentPageVM() is DetailInfoFrameViewModel || GetCurrentPageVM() is PurchaseHistoryListViewModel)
                                {
                                    RefreshCurrentPage();
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the branches above ends here. Items already removed stay
                // removed, and no popup or next job is started from this path.
                AStoreLogger.Error("[AStoreCore] An exception has occurred while process _deviceEngine_AStoreSideloadingHandler()!", ex);
            }
        }

        /// <summary>
        /// Handles the install phase for the head of _installList, using the same connection and
        /// empty-list guard as the sideloading handler. This handler has no try/catch, so an
        /// exception from these calls propagates to whatever raised the event.
        /// </summary>
        private void _deviceEngine_AStoreInstallHandler(object sender, AStoreInstallEventArgs args)
        {
            if ((CurrentSelectPhoneStatus != SelectedPhoneStatus.DeviceConnected && args.Error != AStoreInstallError.DeviceNotConnected && args.Error != AStoreInstallError.Disconnect) || _installList.Count == 0)
            {
                return;
            } 
            var downloadItem = _installList[0];
            var key = downloadItem.Key;

            switch (args.Status)
            {
                case AStoreInstallStatus.Installing:
                    // While installing, the item's status changes to SideLoadingStatus.Install in
                    // both download manager views.
                    DownloadManager.UpdateDownloadStatus(key, SideLoadingStatus.Install, DownloadManagerType.Both);
                    break;
                case AStoreInstallStatus.InstallSuccess:
                    _localDataEngine.DeleteTempPackageFiles();
                    DownloadManager.DownloadComplete(key);
                    // On Windows Mobile the item is refreshed and then the whole _installList is
                    // cleared. Other devices remove only the head and then refresh the item, so
                    // queued items remain.
                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                    {
                        RefreshMyDownloadsItem(downloadItem, false);
                        _installList.Clear();
                    }
                    else
                    {
                        RemoveCurrentInstallItem();
                        RefreshMyDownloadsItem(downloadItem, false);
                    }

                    // On success, ShootWaitingItem and DoNextInstallJob run at once. On a failure
                    // on other devices, they run only from the popup callback.
                    ShootWaitingItem();
                    DoNextInstallJob();

                    // _installCompletedHandler is raised after both success and failure.
                    if (_installCompletedHandler != null)
                    {
                        _installCompletedHandler(this, new EventArgs());
                    }

                    break;
                case AStoreInstallStatus.InstallFail:
                    _localDataEngine.DeleteTempPackageFiles();
                    // On Windows Mobile only Disconnect is acted on: the list is cleared, My
                    // Downloads refreshed and the message recorded, with no popup. Any other
                    // Windows Mobile failure leaves _installList as it is.
                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                    {
                        if (args.Error == AStoreInstallError.Disconnect)
                        {
                            _installList.Clear();
                            RefreshMyDownloads();
                            var message = StringResource.AQuavilorApps125;
                            // The key was taken before the list was cleared, so the error message
                            // still reaches the right download entry.
                            DownloadManager.UpdateErrorMessage(key, message);
                        }
                    }
                    else
                    {
                        RemoveCurrentInstallItem();
                        var message = string.Empty;
                        var popupType = AStoreMessageBoxNormal.InstallError;

                        // Disconnect, DeviceNotConnected, LackMemory and ExceedMaxAppCount close
                        // waiting jobs. InstallingOtherApp, LicenseFileError and
                        // UnusableAppPackage only choose their popup, and InstallingOtherApp is
                        // not logged. Fail and any unlisted error both map to the generic install
                        // error.
                        if (args.Error == AStoreInstallError.Disconnect)
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to install because device is disconnected!");
                            message = StringResource.AQuavilorApps125;
                            popupType = AStoreMessageBoxNormal.DisconnectError;

                            CloseWaitingInstallJobs();
                        }
                        else if (args.Error == AStoreInstallError.DeviceNotConnected)
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to install because device is not connected!");
                            message = StringResource.AQuavilorApps157;
                            popupType = AStoreMessageBoxNormal.InvalidConnection;

                            CloseWaitingInstallJobs();
                        }
                        else if (args.Error == AStoreInstallError.LackMemory)
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to install because memory is insufficient!");
                            popupType = AStoreMessageBoxNormal.InsufficientMemoryError;
                            message = StringResource.AQuavilorApps127;

                            CloseWaitingInstallJobs();
                        }
                        else if (args.Error == AStoreInstallError.ExceedMaxAppCount)
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to install because exceed max installation count!");
                            message = StringResource.AQuavilorApps128;
                            popupType = AStoreMessageBoxNormal.ExceedMaxAppCountError;

                            CloseWaitingInstallJobs();
                        }
                        else if (args.Error == AStoreInstallError.InstallingOtherApp)
                        {
                            popupType = AStoreMessageBoxNormal.InstallingOtherAppError;
                            message = StringResource.AQuavilorApps129;
                        }
                        else if (args.Error == AStoreInstallError.LicenseFileError)
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to install because cannot receive DRM license or DRM license is invalid!");
                            popupType = AStoreMessageBoxNormal.LicenseFileError;
                            message = StringResource.AQuavilorApps137;
                        }
                        else if (args.Error == AStoreInstallError.UnusableAppPackage)
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to install because app package is unstable!");
                            popupType = AStoreMessageBoxNormal.UnsablePackageError;
                            message = StringResource.AQuavilorApps135;
                        }
                        else if (args.Error == AStoreInstallError.Fail)
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to install!");
                            popupType = AStoreMessageBoxNormal.InstallError;
                            message = StringResource.FailedToInstall;
                        }
                        else
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to install!");
                            popupType = AStoreMessageBoxNormal.InstallError;
                            message = StringResource.FailedToInstall;
                        }

                        DownloadManager.UpdateErrorMessage(key, message);
                        RefreshMyDownloadsItem(downloadItem, false);
                        // The callback calls ShootWaitingItem and then DoNextInstallJob, the same
                        // pair and order as the success path.
                        OpenMessageLayerPopup(popupType, result =>
                        {
                            ShootWaitingItem();
                            DoNextInstallJob();
                        });
                    }

                    // This event is raised for every InstallFail, including Windows Mobile errors
                    // other than Disconnect. It fires right after the popup opens, not after the
                    // popup closes.
                    if (_installCompletedHandler != null)
                        _installCompletedHandler(this, new EventArgs());
                    break;
            }
        }

        /// <summary>
        /// Routes device-engine popup requests by args.PopupIs. Each case casts args to its
        /// matching subtype and does nothing if the cast yields null, and any PopupIs value not
        /// listed is ignored.
        /// </summary>
        private void _deviceEngine_RequestPopup(object sender, AStorePopupBaseEventArgs args)
        {
            switch (args.PopupIs)
            {
                case AStorePopupIs.DeviceSelection:
                    AStorePopupDeviceSelectionEventArgs arg = args as AStorePopupDeviceSelectionEventArgs;
                    if (arg != null)
                    {
                        // The engine's selection args are wrapped in AStoreDeviceSelectionArgs
                        // before the DeviceSelection popup is opened with them.
                        AStoreDeviceSelectionArgs popupArgs = new AStoreDeviceSelectionArgs(arg);
                        Popup(PopupName.DeviceSelection, popupArgs);
                    }
                    break;

                case AStorePopupIs.ProcessAlive:
                    {
                        AStorePopupKillProcessEventArgs killArg = args as AStorePopupKillProcessEventArgs;
                        if (killArg != null)
                        {
                            // The user's answer returns to the engine through
                            // CallbackIsKillToSender with the product name. MessageBoxResult.Yes
                            // sends true, and any other result sends false.
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.ProcessAliveError, result =>
                            {
                                try
                                {
                                    if (result == MessageBoxResult.Yes)
                                    {
                                        killArg.CallbackIsKillToSender(true, killArg.ProductName);
                                    }
                                    else
                                    {
                                        killArg.CallbackIsKillToSender(false, killArg.ProductName);

                                        // On any answer other than Yes, the head item is removed
                                        // from both download manager views and from _installList,
                                        // but only if the list still has an entry. My Downloads is
                                        // then refreshed in either case.
                                        if (_installList.Count > 0)
                                        {
                                            DownloadManager.RemoveDownloadItem(_installList[0].Key, DownloadManagerType.Both, false);
                                            RemoveCurrentInstallItem();
                                        }
                                        RefreshMyDownloads();
                                    }
                                }
                                catch
                                {
                                    // If anything in the callback throws, the engine is still told
                                    // false. The head item, if any, gets the AQuavilorApps125
                                    // message, an error popup with AQuavilorApps157 opens with no
                                    // callback, and the head item is removed.
                                    killArg.CallbackIsKillToSender(false, killArg.ProductName);

                                    var message = StringResource.AQuavilorApps125;
                                    if (_installList.Count > 0)
                                        DownloadManager.UpdateErrorMessage(_installList[0].Key, message);
                                    OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps157), null);
                                    RemoveCurrentInstallItem();
                                    RefreshMyDownloads();
                                }
                            });
                        }
                    }
                    break;

                case AStorePopupIs.InstallWM:
                    {
                        AStoreWMProgressPopupEventArgs wmArgs = args as AStoreWMProgressPopupEventArgs;
                        if (wmArgs != null)
                        {
                            // A Windows Mobile install request starts the OneClickInstallWM
                            // manager job, with a progress popup that carries the product name.
                            DoManagerJob(AStoreManagerJob.OneClickInstallWM, null, new AStoreProgressPopupArgs(wmArgs.ProductName));
                        }
                    }
                    break;
            }
        }

        #endregion
        #region ModelFactory Handler

        private void _modelFactory_GetStoreCommonCompleted(object sender, StoreCommonArgs e)
        {
            if (MarketingWebArg == null)
            {
                if (!string.IsNullOrEmpty(_registryEngine.CachedPassword))
                {
                }
            }

            // The current GALSAREN value is read once, and the branch below is chosen by exact
            // string equality with "460".
            string galsaren = CurrentGALSAREN;

            // For GALSAREN "460" all three methods start off. Only methods listed by the server are
            // enabled, and credit card always stays off in this branch.
            if (galsaren.Equals("460"))
            {                
                IsEnableCyberCash = false;
                IsEnablePrepaidCard = false;
                IsEnableCreditCard = false;

                if (Models.CommonResource.StoreCommon.PurchaseMethods != null)
                {
                    // Only types "04" and "05" are examined, and every other type is skipped. If a
                    // type appears more than once, the last entry with a non-null info list
                    // decides the flag.
                    foreach (PurchaseMethod purchaseMethod in Models.CommonResource.StoreCommon.PurchaseMethods)
                    {
                        switch (purchaseMethod.PurchaseMethodType)
                        {
                            case "04":
                                if (purchaseMethod.PurchaseMethodInfos != null)
                                {
                                    // The flag is true when the info list has at least one entry:
                                    // two entries give true, zero give false. A null info list
                                    // leaves the flag false.
                                    IsEnableCyberCash = purchaseMethod.PurchaseMethodInfos.Count() > 0 ? true : false;
                                }
                                break;
                            case "05":
                                if (purchaseMethod.PurchaseMethodInfos != null)
                                {
                                    IsEnablePrepaidCard = purchaseMethod.PurchaseMethodInfos.Count() > 0 ? true : false;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // With no purchase methods, all three flags stay false from the reset above,
                    // and the missing list is only logged.
                    AStoreLogger.Error(string.Format("[AStoreCore] PurchaseMethods is null in China Store!! User can't purchase any paid product!"));
                }
            }
            else
            {
                // For every other GALSAREN, credit card is the only method, and it is off when
                // IsGlobalFreeStore is set.
                IsEnableCreditCard = IsGlobalFreeStore ? false : true;
                IsEnableCyberCash = false;
                IsEnablePrepaidCard = false;
            }
            // The model-loaded event fires after the flags are set, so listeners handling
            // storeInitDataEx see the updated purchase-method flags.
            ShootModelLoaded<Models.StoreCommon>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.storeInitDataEx));
        }

        private void _modelFactory_GetStringResourceCompleted(object sender, StringResourceArgs e)
        {
            // The string-resource result is not forwarded to listeners. Its completion only
            // triggers PluginStartProcess.
            PluginStartProcess();
        }

        private void _modelFactory_GetCategoryListCompleted(object sender, CategoryListArgs e)
        {
            try
            {
                // Name-auth category IDs are rebuilt before listeners are notified. If this
                // throws, for example because e.Result is null, the exception is logged and no
                // model-loaded event is sent for this request.
                _nameAuthCategoryIDList = SetNameAuthCategoryList(e.Result.Categories);

                ShootModelLoaded<CategoryList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.categoryList));
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred whil process _modelFactory_GetCategoryListCompleted()!", ex);
            }
        }

        /// <summary>
        /// This handler and those below forward e.Result unchanged. Each passes along the request
        /// ID and an AStoreServiceRequest tag, which is the only thing that tells listeners which
        /// request the result answers. Here the continent list is tagged footerNationality.
        /// </summary>
        private void _modelFactory_GetContinentListCompleted(object sender, ContinentListArgs e)
        {
            ShootModelLoaded<ContinentList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.footerNationality));
        }

        private void _modelFactory_GetMainTopProductCompleted(object sender, ProductListArgs e)
        {
            // Many handlers from here on forward a ProductList and differ only in the tag, so a
            // listener must check the tag, not just the model type.
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.topProductList));
        }

        private void _modelFactory_GetMainHotProductListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainFeatured));
        }

        private void _modelFactory_GetMainNewProductListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainNewProduct));
        }

        private void _modelFactory_GetBannerListCompleted(object sender, BannerListArgs e)
        {
            // The banner list itself is tagged mainBanner, while the product list behind a banner
            // uses bannerList further down.
            ShootModelLoaded<BannerList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainBanner));
        }

        private void _modelFactory_GetSearchResultListCompleted(object sender, ProductListArgs e)
        {
            // Search results come in two parts, a product list tagged searchResultIndexListEx and
            // a category list tagged searchResultCategoryList, each from its own completion event.
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.searchResultIndexListEx));
        }

        private void _modelFactory_GetSearchResultCategoryListCompleted(object sender, CategoryListArgs e)
        {
            ShootModelLoaded<CategoryList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.searchResultCategoryList));
        }

        private void _modelFactory_GetEligibleCouponProductListCompleted(object sender, EligibleCouponProductListArgs e)
        {
            ShootModelLoaded<EligibleCouponList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.eligibleCouponList));
        }

        private void _modelFactory_GetProductCompleted(object sender, ProductArgs e)
        {
            ShootModelLoaded<Product>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.productDetail));
        }

        private void _modelFactory_GetSellerCompleted(object sender, SellerArgs e)
        {
            ShootModelLoaded<Seller>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.sellerDetail));
        }

        private void _modelFactory_GetSellerInformationCompleted(object sender, SellerArgs e)
        {
            // Seller detail and seller information both carry a Seller from SellerArgs. They are
            // told apart only by sellerDetail versus sellerInfoDetail.
            ShootModelLoaded<Seller>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.sellerInfoDetail));
        }

        private void _modelFactory_GetProductListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.categoryProductList));
        }

        private void _modelFactory_GetSubProductListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.subCategoryProductList));
        }

        private void _modelFactory_GetNewSeeAllListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainNewProductSeeAll));
        }

        private void _modelFactory_GetHotSeeAllListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainFeaturedSeeAll));
        }

        private void _modelFactory_GetBannerProductListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.bannerList));
        }

        private void _modelFactory_GetMemberProfileArgsCompleted(object sender, MemberProfileArgs e)
        {
            ShootModelLoaded<MemberProfile>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.memberProfile));
        }

        private void _modelFactory_GetWishListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.wishList));
        }

        private void _modelFactory_GetPurchaseProductListCompleted(object sender, PurchaseProductListArgs e)
        {
            ShootModelLoaded<PurchaseProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.purchaseHistoryList));
        }

        private void _modelFactory_GetPurchaseProductCompleted(object sender, PurchaseProductArgs e)
        {
            // The model type is written with the Models namespace, which fixes the generic type
            // argument to the Models version of PurchaseProduct.
            ShootModelLoaded<Models.PurchaseProduct>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.purchaseHistoryDetail));
        }

        private void _modelFactory_GetCouponListCompleted(object sender, CouponListArgs e)
        {
            ShootModelLoaded<CouponList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.myCouponList));
        }

        private void _modelFactory_GetProductListBySellerCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.productListBySeller));
        }

        private void _modelFactory_GetMainProductListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainProductList));
        }

        private void _modelFactory_GetProductDetailDescCompleted(object sender, ProductDetailDescArgs e)
        {
            // The product description arrives as a SingleString model, tagged description.
            ShootModelLoaded<SingleString>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.description));
        }

        private void _modelFactory_GetProductDetailSShotCompleted(object sender, ScreenShotArgs e)
        {
            // Screenshots, movie, event and comments for a product detail page each arrive through
            // a separate completion event with its own tag.
            ShootModelLoaded<ScreenShotImgList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.screenShot));
        }

        private void _modelFactory_GetProductDetailMovieCompleted(object sender, ScreenMovieArgs e)
        {
            ShootModelLoaded<ScreenMovie>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.screenMovie));
        }

        private void _modelFactory_GetProductDetailEventCompleted(object sender, ProductEventArgs e)
        {
            ShootModelLoaded<ProductEvent>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.productEvent));
        }

        private void _modelFactory_GetProductDetailCommentCompleted(object sender, CommentListArgs e)
        {
            ShootModelLoaded<CommentList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.productCommentList));
        }

        private void _modelFactory_GetRelatedAppsCompleted(object sender, ProductListArgs e)
        {
            // Related apps are a ProductList tagged relatedApps, separate from the seller and
            // category product lists.
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.relatedApps));
        }

        #endregion
    }
}
