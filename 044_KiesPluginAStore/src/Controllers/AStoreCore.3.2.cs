using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Controllers
{
    public abstract partial class AStoreCore
    {

#region [Members]

        private AStoreUserLoginState _userLoginState = AStoreUserLoginState.Logout;
        /// <summary>
        /// My Downloads starts with all items shown, sorted by most recently downloaded.
        /// </summary>
        private AStoreMyDownloadsArgs _myDownArgs = new AStoreMyDownloadsArgs(AStoreMyDownFilter.All, AStoreMyDownSort.RecentlyDownloaded, string.Empty);
        protected List<DownloadStatusItem> _installList = new List<DownloadStatusItem>();
        protected List<DownloadStatusItem> _downloadList = new List<DownloadStatusItem>();
        protected List<AStoreWaitingItem> _downWaitingList2 = new List<AStoreWaitingItem>();
        private Dictionary<int, DownloadStatusItem> _downloadTable = new Dictionary<int, DownloadStatusItem>();
        protected Dictionary<string, string> _dicWishItem = new Dictionary<string, string>();
        protected List<AStoreDeviceGroup> _deviceGroupList = new List<AStoreDeviceGroup>();

        #endregion

#region [Constructor/Destructor]
        public AStoreCore(Interface.Framework.IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;

            // Engines are started before handlers are attached so the handlers have engines to
            // subscribe to.
            StartEngines(pluginHost);

            InitializeHandlers();

            // Account and device fields start as empty strings rather than null so later
            // comparisons and requests can use them directly.
            CurrentUserID = string.Empty;
            CurrentEMailID = string.Empty;
            CurrentUserPW = string.Empty;
            CurrentSelectedDeviceID = string.Empty;
            CurrentSelectedDeviceGrpID = string.Empty;
            CurrentSelectedDeviceName = string.Empty;

            AStoreLogger.Information("AStoreCore is created.");
        }

        ~AStoreCore()
        {
            AStoreLogger.Information("AStoreCore is destroyed.");
        }

        #endregion

        protected void RefreshMyDownloads(XDocument updateList)
        {
            RefreshMyDownloads(updateList, false);
        }

        protected void RefreshMyDownloads(XDocument updateList, bool isAllDimmed)
        {
            AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is started.");

            // The list is rebuilt against the connected device's group, IMEI and platform version
            // and the current account.
            DownloadStatusItems items = _localDataEngine.RefreshLocalData(updateList, _myDownArgs, AStoreDeviceEngineUtil.GetConnectedDeviceGrpID(), AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(), AStoreDeviceEngineUtil.GetConnectedPlatfromVersion(), CurrentEMailID, isAllDimmed);
            // A null result means the refresh failed, and no model-loaded event is raised.
            if (items == null)
            {
                AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is failed.");
                return;
            }

            this.ShootModelLoaded<DownloadStatusItems>(new ModelLoadedEventArgs(0, items, AStoreServiceRequest.localDonwloadData));
        }

        protected void RefreshMyDownloadsItem(DownloadStatusItem item, bool doHash)
        {
            // Nothing is refreshed when the item is not found in the local data.
            DownloadStatusItem localItem = _localDataEngine.GetDownloadItemFromLocalData(item, doHash);
            if (localItem == null)
            {
                return;
            }

            // With no device connected, the dimmed state is checked against empty device and
            // account values.
            if (!AStoreDeviceEngineUtil.IsDeviceConnected())
            {
                localItem.IsDimmed = _localDataEngine.IsDimmedStatus(localItem, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            else
            {
                localItem.IsDimmed = _localDataEngine.IsDimmedStatus(localItem, AStoreDeviceEngineUtil.GetConnectedDeviceGrpID(), AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(), AStoreDeviceEngineUtil.GetConnectedPlatfromVersion(), CurrentEMailID);
            }

            DownloadManager.RefreshMyDownloadsItem(localItem, DownloadManagerType.MyDownloads);
        }

        protected void RequestQuavilorDRM(string url, string data, Action<int, XDocument> callback)
        {
            _webDataEngine.RequestDrm(url, data, callback);
        }

        /// <summary>
        /// Validates to check whether paid category
        /// </summary>
        /// <param name="product"></param>
        protected bool IsFreeProduct(Product product)
        {
            // Only the exact strings "true" and "false" are matched; any other value, including
            // different case, counts as not free.
            string freeYN = product.FreeYN;
            bool isFree = false;

            if (freeYN.Equals("true"))
            {
                isFree = true;
            }
            else if (freeYN.Equals("false"))
            {
                isFree = false;
            }

            return isFree;
        }

        protected bool IsFreeProduct(DownloadStatusItem item)
        {
            // This overload reads SellingPrice and applies the same "true" rule to it.
            string freeYN = item.SellingPrice;
            bool isFree = false;

            if (freeYN.Equals("true"))
            {
                isFree = true;
            }
            else if (freeYN.Equals("false"))
            {
                isFree = false;
            }

            return isFree;
        }

        private void _webDataEngine_SessionDisconnected(object sender, EventArgs e)
        {
            // The user is logged out and sent home before the popup so the message appears over
            // the home view.
            this.UserLogouted();
            AStoreStatic.AStoreManagerRef.NavigateHome();
            // The popup is shown on the UI thread at Send priority because this event may arrive
            // from another thread.
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
            {
                OpenMessageLayerPopup(AStoreMessageBoxNormal.SessionDisconnect, null);
            }));
        }

        private void _deviceEngine_AstoreDeviceChangedHandler(object sender, AStoreDeviceEventArgs args)
        {
            if (args.DeviceStateIs == AStoreDeviceIs.Connected)
            {
                CurrentSelectedDeviceID = args.Info.DeviceID;
                CurrentSelectedDeviceGrpID = args.Info.DeviceGroup;
                CurrentSelectedDeviceName = args.Info.DeviceName;
                CurrentSelectPhoneStatus = SelectedPhoneStatus.DeviceConnected;

                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(args.Info.DeviceID, args.Info.DeviceGroup, args.Info.DeviceName, string.Empty, this.CurrentSelectPhoneStatus));

                // The connected phone is registered with the user's phone list only while the
                // login state is Logout.
                if (CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    RequestService(AStoreServiceRequest.myPhoneList, new Action<int, System.Xml.Linq.XDocument>(CallbackInsertMyDeviceToMyPhoneList), new AStoreDeviceInfoRequstArgs(CurrentSelectedDeviceID));
                }

                // My Downloads is refreshed on both connect and disconnect because the dimmed
                // state of each item depends on the connected device.
                RefreshMyDownloads();
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.Disconnected)
            {
                // After a disconnect the last selected device is kept as a user selection, so its
                // ID, group and name stay in use.
                CurrentSelectPhoneStatus = SelectedPhoneStatus.UserSelected;
                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(CurrentSelectedDeviceID, CurrentSelectedDeviceGrpID, CurrentSelectedDeviceName, string.Empty, this.CurrentSelectPhoneStatus));
                RefreshMyDownloads();
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.NotSupported)
            {
                AStoreCore that = this;
                // The compatibility link carries the current GALSAREN as a query value, so it is built
                // once and shared by both popup callbacks.
                string userGuideLink = string.Format("{0}?{1}={2}#supportedphones", "http://www.appstore.example/about/onPc.as", "galsaren", that.CurrentGALSAREN);
                if (args.Info != null && args.Info.Platform == AStorePlatformType.Android)
                {
                    that.OpenMessageLayerPopup(AStoreMessageBoxNormal.AndroidNotSupported, StringResource.ViewCompatibilityListStr, (MessageBoxResult result) =>
                    {
                        if (result == MessageBoxResult.OK)
                        {
                            // The browser is opened only for a valid URL, and any failure to start
                            // it is logged instead of thrown.
                            if (AStoreUtil.IsValidUrl(userGuideLink))
                            {
                                try { System.Diagnostics.Process.Start(userGuideLink); }
                                catch (Exception e) { AStoreLogger.Error("[AStoreCore] An exception has occurred while start process!", e); }
                            }
                            else
                            {
                                AStoreLogger.Error(string.Format("[AStoreCore] Invalid URL : {0}", userGuideLink));
                            }
                        }
                    });
                }
                else
                {
                    that.OpenMessageLayerPopup(AStoreMessageBoxNormal.DeviceNotSupported, StringResource.ViewCompatibilityListStr, (MessageBoxResult result) =>
                    {
                        if (result == MessageBoxResult.OK)
                        {
                            if (AStoreUtil.IsValidUrl(userGuideLink))
                            {
                                try { System.Diagnostics.Process.Start(userGuideLink); }
                                catch (Exception e) { AStoreLogger.Error("[AStoreCore] An exception has occurred while start process!", e); }
                            }
                            else
                            {
                                AStoreLogger.Error(string.Format("[AStoreCore] Invalid URL : {0}", userGuideLink));
                            }
                        }
                    });
                }
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.InvalidConnection)
            {
                OpenMessageLayerPopup(AStoreMessageBoxNormal.InvalidConnection, null);
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.AirPlaneMode)
            {
                OpenMessageLayerPopup(AStoreMessageBoxNormal.AirPlaneModeError, null);
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.DummyConnected)
            {
                // Dummy devices do not change the selected device fields; they only set the flag
                // and notify listeners of bt.
                _isDummyDeviceConnect = true;

                if (bt != null)
                {
                    bt(null, new SelectedPhoneChangedArgs(string.Empty, string.Empty, "Dummy Device", string.Empty, SelectedPhoneStatus.DeviceConnected));
                }
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.DummyDisconnected)
            {
                _isDummyDeviceConnect = false;

                if (bt != null)
                {
                    bt(null, new SelectedPhoneChangedArgs(string.Empty, string.Empty, "Dummy Device", string.Empty, SelectedPhoneStatus.NoneOrAll));
                }
            }
        }

        private void _deviceEngine_AStoreSideloadingHandler(object sender, AStoreSideloadingEventArgs args)
        {
            // Events are ignored unless a phone is selected as connected, but disconnect and
            // not-connected errors always pass so the current item can still be failed and the
            // queue closed.
            if (CurrentSelectPhoneStatus != SelectedPhoneStatus.DeviceConnected && args.Error != AStoreInstallError.DeviceNotConnected && args.Error != AStoreInstallError.Disconnect)
            {
                return;
            }

            // Install events always refer to the head of _installList; with an empty list there is
            // nothing to update, so the event is dropped.
            if (_installList.Count == 0)
            {
                return;
            }

            // The item at index 0 is the one currently being installed; RemoveCurrentInstallItem
            // is expected to drop this same entry.
            DownloadStatusItem item = _installList[0];
            string key = item.Key;

            try
            {
                switch (args.Status)
                {
                    case AStoreInstallStatus.Sideloading:
                        if (item.IsFromMyDownloads)
                        {
                            // Sideloading from My Downloads reports the whole bar, so progress is
                            // doubled to fill 0 to 100; for example a sideload progress of 30
                            // shows as 60.
                            DownloadManager.UpdateDownloadValue(key, args.Progress * 2);
                        }
                        else
                        {
                            // For other sources the first half of the bar is taken by the
                            // download, so sideload progress is shifted into the upper half; for
                            // example 30 shows as 80.
                            DownloadManager.UpdateDownloadValue(key, args.Progress + 50);
                        }
                        break;
                    case AStoreInstallStatus.SideloadingSuccess:
                        _localDataEngine.DeleteTempPackageFiles();

                        // On Windows Mobile devices sideloading success is the final step, so the
                        // item is completed here; for other devices completion waits for the
                        // install event.
                        if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                        {
                            DownloadManager.DownloadComplete(key);
                            RemoveCurrentInstallItem();
                            RefreshMyDownloads();
                        }

                        break;
                    case AStoreInstallStatus.SideloadingFail:
                        _localDataEngine.DeleteTempPackageFiles();
                        if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                        {
                            RemoveCurrentInstallItem();

                            string reason;
                            AStoreMessageBoxNormal messageBoxType;
                            if (args.Error == AStoreInstallError.Disconnect)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because device is disconnected!");
                                reason = StringResource.AQuavilorApps125;
                                messageBoxType = AStoreMessageBoxNormal.DisconnectError;
                            }
                            else if (args.Error == AStoreInstallError.DeviceNotConnected)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because device connection is invalid!");
                                reason = StringResource.AQuavilorApps157;
                                messageBoxType = AStoreMessageBoxNormal.InvalidConnection;
                            }
                            else if (args.Error == AStoreInstallError.LackMemory)
                            {
                                AStoreLogger.Error("[AStoreCore] Failed to sideloading because memory is insufficient!");
                                reason = StringResource.AQuavilorApps127;
                                messageBoxType = AStoreMessageBoxNormal.InsufficientMemoryError;
                            }
                            else
                            {
                                AStoreLogger.Error(string.Format("[AStoreCore] Failed to sideloading because : {0}!", args.Error.ToString()));
                                reason = StringResource.FailedToInstall;
                                messageBoxType = AStoreMessageBoxNormal.InstallError;
                            }

                            DownloadManager.UpdateErrorMessage(key, reason);
                            OpenMessageLayerPopup(messageBoxType, (MessageBoxResult result) => { DoNextInstallJob(); });
                        }
                        else
                        {
                            // The item is removed before the popup so DoNextInstallJob, run when
                            // the popup closes, starts on the next queued item.
                            RemoveCurrentInstallItem();

                            string reason;
                            AStoreMessageBoxNormal messageBoxType;
                            switch (args.Error)
                            {
                                case AStoreInstallError.UserCanceled:
                                    reason = StringResource.AQuavilorApps126;
                                    messageBoxType = AStoreMessageBoxNormal.UserCancelError;
                                    break;
                                case AStoreInstallError.Disconnect:
                                    AStoreLogger.Error("[AStoreCore] Failed to sideloading because device is disconnected!");
                                    reason = StringResource.AQuavilorApps125;
                                    messageBoxType = AStoreMessageBoxNormal.DisconnectError;
                                    // Connection, memory and app-count failures would also fail
                                    // every queued item, so waiting jobs are closed; license and
                                    // network failures leave the queue for the next job.
                                    CloseWaitingInstallJobs();
                                    break;
                                case AStoreInstallError.DeviceNotConnected:
                                    AStoreLogger.Error("[AStoreCore] Failed to sideloading because device is not connected!");
                                    reason = StringResource.AQuavilorApps157;
                                    messageBoxType = AStoreMessageBoxNormal.InvalidConnection;
                                    CloseWaitingInstallJobs();
                                    break;
                                case AStoreInstallError.ExceedMaxAppCount:
                                    AStoreLogger.Error("[AStoreCore] Failed to sideloading because exceeded max installation count!");
                                    reason = StringResource.AQuavilorApps128;
                                    messageBoxType = AStoreMessageBoxNormal.ExceedMaxAppCountError;
                                    CloseWaitingInstallJobs();
                                    break;
                                case AStoreInstallError.LackMemory:
                                    AStoreLogger.Error("[AStoreCore] Failed to sideloading because memory is insufficient!");
                                    reason = StringResource.AQuavilorApps127;
                                    messageBoxType = AStoreMessageBoxNormal.InsufficientMemoryError;
                                    CloseWaitingInstallJobs();
                                    break;
                                case AStoreInstallError.RightsIssueError:
                                    reason = StringResource.AQuavilorApps137;
                                    messageBoxType = AStoreMessageBoxNormal.LicenseFileError;
                                    AStoreLogger.Error("[AStoreCore] Failed to sideloading because license file is invalid!");
                                    break;
                                case AStoreInstallError.DrmNetworkError:
                                    reason = StringResource.CNetworkErrorDesc;
                                    messageBoxType = AStoreMessageBoxNormal.NetworkError;
                                    break;
                                default:
                                    reason = StringResource.FailedToInstall;
                                    messageBoxType = AStoreMessageBoxNormal.InstallError;
                                    break;
                            }

                            DownloadManager.UpdateErrorMessage(key, reason);
                            // The item was removed from the install list above, but the local copy
                            // is reloaded so the My Downloads row shows its new dimmed state.
                            RefreshMyDownloadsItem(item, false);
                            OpenMessageLayerPopup(messageBoxType, (MessageBoxResult result) => { DoNextInstallJob(); });
                        }
                        break;

                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while process _deviceEngine_AStoreSideloadingHandler()!", e);
            }
        }

        private void _deviceEngine_AStoreInstallHandler(object sender, AStoreInstallEventArgs args)
        {
            if (CurrentSelectPhoneStatus != SelectedPhoneStatus.DeviceConnected && args.Error != AStoreInstallError.DeviceNotConnected && args.Error != AStoreInstallError.Disconnect)
            {
                return;
            }

            if (_installList.Count == 0)
            {
                return;
            }

            DownloadStatusItem item = _installList[0];
            string key = item.Key;

            switch (args.Status)
            {
                case AStoreInstallStatus.Installing:
                    DownloadManager.UpdateDownloadStatus(key, SideLoadingStatus.Install, DownloadManagerType.Both);
                    break;
                case AStoreInstallStatus.InstallSuccess:
                    _localDataEngine.DeleteTempPackageFiles();
                    DownloadManager.DownloadComplete(key);

                    // On Windows Mobile devices the whole install list is cleared and the full
                    // list refreshed; for other devices only the finished item is removed and its
                    // row refreshed.
                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                    {
                        _installList.Clear();
                        RefreshMyDownloads();
                    }
                    else
                    {
                        RemoveCurrentInstallItem();
                        RefreshMyDownloadsItem(item, false);
                    }

                    // Waiting items are pushed forward before the next install job starts so the
                    // job has queued work to pick up.
                    ShootWaitingItem();
                    DoNextInstallJob();
                    break;
                case AStoreInstallStatus.InstallFail:
                    _localDataEngine.DeleteTempPackageFiles();

                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                    {
                        // On Windows Mobile devices only a disconnect is handled here; other
                        // failures fall through to the outer break with no popup and no queue
                        // change.
                        if (args.Error == AStoreInstallError.Disconnect)
                        {
                            _installList.Clear();
                            RefreshMyDownloads();
                            DownloadManager.UpdateErrorMessage(key, StringResource.AQuavilorApps125);
                            break;
                        }
                    }
                    else
                    {
                        RemoveCurrentInstallItem();
                        string reason;
                        AStoreMessageBoxNormal messageBoxType;
                        switch (args.Error)
                        {
                            case AStoreInstallError.Disconnect:
                                AStoreLogger.Error("[AStoreCore] Failed to install because device is disconnected!");
                                reason = StringResource.AQuavilorApps125;
                                messageBoxType = AStoreMessageBoxNormal.DisconnectError;
                                CloseWaitingInstallJobs();
                                break;
                            case AStoreInstallError.DeviceNotConnected:
                                AStoreLogger.Error("[AStoreCore] Failed to install because device is not connected!");
                                reason = StringResource.AQuavilorApps157;
                                messageBoxType = AStoreMessageBoxNormal.InvalidConnection;
                                CloseWaitingInstallJobs();
                                break;
                            case AStoreInstallError.LackMemory:
                                AStoreLogger.Error("[AStoreCore] Failed to install because memory is insufficient!");
                                messageBoxType = AStoreMessageBoxNormal.InsufficientMemoryError;
                                reason = StringResource.AQuavilorApps127;
                                CloseWaitingInstallJobs();
                                break;
                            case AStoreInstallError.ExceedMaxAppCount:
                                AStoreLogger.Error("[AStoreCore] Failed to install because exceed max installation count!");
                                reason = StringResource.AQuavilorApps128;
                                messageBoxType = AStoreMessageBoxNormal.ExceedMaxAppCountError;
                                CloseWaitingInstallJobs();
                                break;
                            case AStoreInstallError.InstallingOtherApp:
                                messageBoxType = AStoreMessageBoxNormal.InstallingOtherAppError;
                                reason = StringResource.AQuavilorApps129;
                                break;
                            case AStoreInstallError.LicenseFileError:
                                AStoreLogger.Error("[AStoreCore] Failed to install because cannot receive DRM license or DRM license is invalid!");
                                messageBoxType = AStoreMessageBoxNormal.LicenseFileError;
                                reason = StringResource.AQuavilorApps137;
                                break;
                            case AStoreInstallError.UnusableAppPackage:
                                AStoreLogger.Error("[AStoreCore] Failed to install because app package is unstable!");
                                messageBoxType = AStoreMessageBoxNormal.UnsablePackageError;
                                reason = StringResource.AQuavilorApps135;
                                break;
                            case AStoreInstallError.Fail:
                                AStoreLogger.Error("[AStoreCore] Failed to install!");
                                messageBoxType = AStoreMessageBoxNormal.InstallError;
                                reason = StringResource.FailedToInstall;
                                break;
                            default:
                                AStoreLogger.Error("[AStoreCore] Failed to install!");
                                messageBoxType = AStoreMessageBoxNormal.InstallError;
                                reason = StringResource.FailedToInstall;
                                break;
                        }

                        DownloadManager.UpdateErrorMessage(key, reason);
                        RefreshMyDownloadsItem(item, false);
                        // The next job starts only after the user closes the failure popup, so
                        // installs never continue behind an open error message.
                        OpenMessageLayerPopup(messageBoxType, (MessageBoxResult result) =>
                        {
                            ShootWaitingItem();
                            DoNextInstallJob();
                        });
                        break;
                    }

                    break;
            }
        }

        private void _deviceEngine_RequestPopup(object sender, AStorePopupBaseEventArgs args)
        {
            switch (args.PopupIs)
            {
                case AStorePopupIs.DeviceSelection:
                    AStorePopupDeviceSelectionEventArgs deviceSelectionArg = args as AStorePopupDeviceSelectionEventArgs;
                    if (deviceSelectionArg != null)
                    {
                        AStoreDeviceSelectionArgs itemSelectionArg = new AStoreDeviceSelectionArgs(deviceSelectionArg);
                        Popup(PopupName.DeviceSelection, itemSelectionArg);
                    }
                    break;
                case AStorePopupIs.ProcessAlive:
                    AStorePopupKillProcessEventArgs killArg = args as AStorePopupKillProcessEventArgs;
                    if (killArg != null)
                    {
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.KillProcessError, result =>
                        {
                            try
                            {
                                if (result == System.Windows.MessageBoxResult.Yes)
                                {
                                    killArg.CallbackIsKillToSender(true, killArg.ProductName);
                                }
                                else
                                {
                                    killArg.CallbackIsKillToSender(false, killArg.ProductName);
                                    // The user declined to close the running app, so the head item
                                    // is removed from both download views and from the install
                                    // queue.
                                    DownloadManager.RemoveDownloadItem(_installList[0].Key, DownloadManagerType.Both, false);
                                    RemoveCurrentInstallItem();
                                    RefreshMyDownloads();
                                }
                            }
                            catch
                            {
                                killArg.CallbackIsKillToSender(false, killArg.ProductName);
                                // This reads _installList[0] again, so it relies on the head item
                                // still being present when the exception is caught.
                                DownloadManager.UpdateErrorMessage(_installList[0].Key, StringResource.AQuavilorApps125);
                                OpenMessageLayerPopup(AStoreMessageBoxNormal.InvalidConnection, null);
                                RemoveCurrentInstallItem();
                                RefreshMyDownloads();
                            }
                        });
                    }
                    break;
                case AStorePopupIs.InstallWM:
                    AStoreWMProgressPopupEventArgs installWMArg = args as AStoreWMProgressPopupEventArgs;
                    if (installWMArg != null)
                    {
                        AStoreProgressPopupArgs postArgs = new AStoreProgressPopupArgs(installWMArg.ProductName);
                        DoManagerJob(AStoreManagerJob.OneClickInstallWM, null, postArgs);
                    }
                    break;
            }
        }


        private void _modelFactory_GetStoreCommonCompleted(object sender, StoreCommonArgs e)
        {
            // Auto login runs only for a paid store, outside a marketing web launch, and only when
            // a password is cached in the registry.
            if (IsGlobalFreeStore == false && MarketingWebArg == null && !string.IsNullOrEmpty(_registryEngine.CachedPassword))
            {
                RequestService(AStoreServiceRequest.login, new Action<int, XDocument>(CallbackAutoLogin), new AStoreSignInRequestArgs(UserEmail, UserPassword, CurrentGALSAREN));
            }

            // For this GALSAREN only cyber cash and prepaid cards can be enabled, and only from the
            // purchase methods the store returned; credit cards stay off.
            if (CurrentGALSAREN.Equals("460"))
            {
                IsEnableCyberCash = false;
                IsEnablePrepaidCard = false;
                IsEnableCreditCard = false;

                // Without purchase methods the payment flags stay off, and the model-loaded event
                // is still raised after the error popup so listeners are not left waiting.
                if (Models.CommonResource.StoreCommon.PurchaseMethods == null)
                {
                    AStoreLogger.Error(string.Format("[AStoreCore] PurchaseMethods is null"));
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.AppStoreInfoError, (MessageBoxResult result) =>
                    {
                        this.ShootModelLoaded<Models.StoreCommon>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.storeCommonEx2));
                    });

                    return;
                }

                foreach (PurchaseMethod purchaseMethod in Models.CommonResource.StoreCommon.PurchaseMethods)
                {
                    switch (purchaseMethod.PurchaseMethodType)
                    {
                        case "04":            //CYBER CASH  
                            // A method with no info list leaves its flag off; continue only moves
                            // to the next purchase method.
                            if (purchaseMethod.PurchaseMethodInfos == null)
                                continue;
                            // A payment type is enabled only when the store lists at least one
                            // option for it.
                            IsEnableCyberCash = (purchaseMethod.PurchaseMethodInfos.Count() > 0) ? true : false;
                            break;

                        case "05":            //PREPAID  
                            if (purchaseMethod.PurchaseMethodInfos == null)
                                continue;
                            IsEnablePrepaidCard = (purchaseMethod.PurchaseMethodInfos.Count() > 0) ? true : false;
                            break;
                    }

                }
            }
            else
            {
                // For every other GALSAREN credit cards are the only payment option, and they are off
                // in the global free store.
                IsEnableCreditCard = (IsGlobalFreeStore) ? false : true;
                IsEnableCyberCash = false;
                IsEnablePrepaidCard = false;
            }

            // The store common model is announced after the payment flags are set, so listeners
            // read final values.
            this.ShootModelLoaded<Models.StoreCommon>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.storeCommonEx2));
        }

        private void _modelFactory_GetStringResourceCompleted(object sender, StringResourceArgs e)
        {
            PluginStartProcess();
        }

        private void _modelFactory_GetCategoryListCompleted(object sender, CategoryListArgs e)
        {
            try
            {
                // Any exception, including missing categories, is logged and the category list
                // event is then not raised.
                _nameAuthCategoryIDList = SetNameAuthCategoryList(e.Result.Categories);
                this.ShootModelLoaded<CategoryList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.categoryList));
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred whil process _modelFactory_GetCategoryListCompleted()!", ex);
            }
        }
    }
}
