/*
 * Handles device selection, device connection events and the download queue for the store core,
 * and rebuilds the My Downloads view from cached purchase-history XML. Device engine events arrive
 * at _deviceEngine_AstoreDeviceChangedHandler, which updates the CurrentSelected* properties and
 * calls UpdateSelectPhoneVM. That method looks the device up in the parsed supported-device XML,
 * saves the choice to Settings.Default.LastSelectedDeviceId and raises
 * _selectedPhoneChangedHandler. For any state other than Connected, the handler tries to restore
 * the saved device from the device group list, or opens the platform chooser. Queued purchases
 * wait in _downWaitingList2 until ShootWaitingItem moves the head into _downloadList and sends its
 * completion request.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Commons;

using Kies.Interface.Framework;

using Microsoft.Win32;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    #region abstract class AStoreCore

    public abstract partial class AStoreCore
    {
        #region private member
        // for MyDownloads
        private AStoreMyDownloadsArgs _myDownArgs = new AStoreMyDownloadsArgs(AStoreMyDownFilter.All, AStoreMyDownSort.RecentlyDownloaded, string.Empty);

        // download managements
        protected List<DownloadStatusItem> _installList = new List<DownloadStatusItem>();
        /// <summary>
        /// Items whose completion request has been sent. ShootWaitingItem only takes a new waiting
        /// item while this list holds zero or one entries.
        /// </summary>
        protected List<DownloadStatusItem> _downloadList = new List<DownloadStatusItem>();
        /// <summary>
        /// Queue of pending download requests, each holding a mode, a status item and request args.
        /// ShootWaitingItem always reads and removes index 0, so items leave in the order they were
        /// added.
        /// </summary>
        protected List<AStoreWaitingItem> _downWaitingList2 = new List<AStoreWaitingItem>();
        /// <summary>
        /// In this file it is only read for its count: in CheckPrevPurchaseActionWM any entry
        /// blocks a new Windows Mobile purchase.
        /// </summary>
        private Dictionary<int, DownloadStatusItem> _downloadTable = new Dictionary<int, DownloadStatusItem>();

        // wishlist item
        protected Dictionary<string, string> _dicWishItem = new Dictionary<string, string>();

        #endregion private member

        /// <summary>
        /// Searched by _deviceEngine_AstoreDeviceChangedHandler to restore the last selected
        /// device, matching ids case-insensitively.
        /// </summary>
        protected List<AStoreDeviceGroup> _deviceGroupList = new List<AStoreDeviceGroup>();

        /// <summary>
        /// The store's device groups of the supported device list.
        /// </summary>
        internal IEnumerable<AStoreDeviceGroup> DeviceGroupList
        {
            // Exposes the live list, so callers see later changes without a copy being made.
            get { return _deviceGroupList; }
        }
        internal Dictionary<string, string> _deviceNameDic = new Dictionary<string, string>();
        /// <summary>
        /// Starts logged out until a login changes it.
        /// </summary>
        private AStoreUserLoginState _userLoginState = AStoreUserLoginState.Logout;
        private string _storeDefaultDeviceId = String.Empty;

        /// <summary>
        /// Engines are started and handlers initialized first. The selection properties are then
        /// reset to empty strings, and StoreDefaultDeviceId starts as "NoDevice" until a real id is
        /// set.
        /// </summary>
        public AStoreCore(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;

            StartEngines(pluginHost);
            InitializeHandlers();

            CurrentUserID = String.Empty;
            CurrentEMailID = String.Empty;

            CurrentSelectedDeviceID = String.Empty;
            CurrentSelectedDeviceGrpID = String.Empty;
            CurrentSelectedDeviceName = String.Empty;
            CurrentSelectedDevicePlatform = String.Empty;
            CurrentSelectedDevicePlatformVer = String.Empty;

            StoreDefaultDeviceId = "NoDevice";

            AStoreLogger.Information("AStoreCore is created.");
        }

        /// <summary>
        /// The finalizer only writes a log line and releases nothing.
        /// </summary>
        ~AStoreCore()
        {
            AStoreLogger.Information("AStoreCore is destroyed.");
        }

        #region private method

        /// <summary>
        /// Runs when the web engine reports a dropped session. It logs the user out first, then
        /// uses Invoke at Send priority on the UI dispatcher to navigate home and show the
        /// disconnect message. Invoke blocks the calling thread until that UI work has finished.
        /// </summary>
        private void _webDataEngine_SessionDisconnected(object sender, EventArgs e)
        {
            UserLogouted();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
            {
                AStoreStatic.AStoreManagerRef.NavigateHome();
                OpenMessageLayerPopup(AStoreMessageBoxNormal.SessionDisconnect, null);
            }));
        }

        /// <summary>
        /// Central dispatcher for device engine states. Connected copies the device info into the
        /// selection. Disconnected keeps the old selection but marks it user-selected. Other states
        /// show a popup or toggle the dummy-device flag. Afterwards, for every state except
        /// Connected, the tail tries to restore a selection.
        /// </summary>
        private void _deviceEngine_AstoreDeviceChangedHandler(object sender, AStoreDeviceEventArgs args)
        {
            if (args.DeviceStateIs == AStoreDeviceIs.Connected)
            {
                CurrentSelectedDeviceID = args.Info.DeviceID;
                CurrentSelectedDeviceGrpID = args.Info.DeviceGroup;
                CurrentSelectedDeviceName = args.Info.DeviceName;
                CurrentSelectedDevicePlatformVer = args.Info.PlatformVer;

                // Only the platform is taken from this lookup. The version already set from the
                // event is kept, and the looked-up version is discarded.
                string platform, platformVer;
                GetDevicePlatformVerFromStoreCommon(args.Info.DeviceID, out platform, out platformVer);
                CurrentSelectedDevicePlatform = platform;

                CurrentSelectPhoneStatus = SelectedPhoneStatus.DeviceConnected;
                // UpdateSelectPhoneVM sets the ids again from these args and looks the id up in
                // the supported list. An id missing there leads to the unsupported-device popup
                // instead of a selection change.
                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(args.Info.DeviceID, args.Info.DeviceGroup, args.Info.DeviceName, String.Empty, this.CurrentSelectPhoneStatus));

                CheckAndroidVersionSetting(null);

                // Rebuilds My Downloads now that the connected device's group, IMEI and platform
                // version can be read by RefreshMyDownloads.
                RefreshMyDownloads();
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.Disconnected)
            {
                // The device that was just unplugged stays selected, now as a user selection, so
                // browsing continues for it; My Downloads is then rebuilt without the connected
                // device.
                CurrentSelectPhoneStatus = SelectedPhoneStatus.UserSelected;
                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(CurrentSelectedDeviceID, CurrentSelectedDeviceGrpID, CurrentSelectedDeviceName, String.Empty, this.CurrentSelectPhoneStatus));

                RefreshMyDownloads();
            }
            else
            {
                // The compatibility popup's button opens a web page with the current GALSAREN
                // value in the query; any other result only closes the popup.
                if (args.DeviceStateIs == AStoreDeviceIs.NotSupported)
                {
                    string userGuideLink = string.Format("{0}?galsaren={1}#supportedphones", "http://store.example/about/onPc.as", CurrentGALSAREN);
                    AStoreMessageBoxNormal messageType = AStoreMessageBoxNormal.NotSupportedDevice;
                    // The link is built before the popup and captured, so it uses the CurrentGALSAREN
                    // value from the time of the event.
                    OpenMessageLayerPopup(messageType, StringResource.ViewCompatibilityListStr, (res) =>
                    {
                        if (res == System.Windows.MessageBoxResult.OK)
                            AStoreUtil.LaunchWebUrl(userGuideLink);
                    });
                }
                else
                {
                    if (args.DeviceStateIs == AStoreDeviceIs.InvalidConnection)
                    {
                        // InvalidConnection, AirPlaneMode and WirelessConnected each show a fixed
                        // message with no callback. They leave the current selection unchanged.
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps157), null);
                    }
                    else if (args.DeviceStateIs == AStoreDeviceIs.AirPlaneMode)
                    {
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps158), null);
                    }
                    else if (args.DeviceStateIs == AStoreDeviceIs.WirelessConnected)
                    {
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps451), null);
                    }
                    else if (args.DeviceStateIs == AStoreDeviceIs.DummyConnected)
                    {
                        // A dummy connection only sets the flag and notifies
                        // _dummyDeviceConnectedHandler with the name "Dummy Device"; the real
                        // selection is untouched. The flag is later passed to the
                        // available-platform popup.
                        _isDummyDeviceConnect = true;

                        if (_dummyDeviceConnectedHandler != null)
                            _dummyDeviceConnectedHandler(null, new SelectedPhoneChangedArgs(string.Empty, String.Empty, "Dummy Device", string.Empty, SelectedPhoneStatus.DeviceConnected));
                    }
                    else if (args.DeviceStateIs == AStoreDeviceIs.DummyDisconnected)
                    {
                        _isDummyDeviceConnect = false;

                        if (_dummyDeviceConnectedHandler != null)
                            _dummyDeviceConnectedHandler(null, new SelectedPhoneChangedArgs(string.Empty, String.Empty, "Dummy Device", string.Empty, SelectedPhoneStatus.NoneOrAll));
                    }
                }
            }

            // Runs for every state other than Connected. DoubleConnected also shows its own info
            // message first.
            if ((args.DeviceStateIs != AStoreDeviceIs.Connected) || (args.DeviceStateIs == AStoreDeviceIs.DoubleConnected))
            {
                if (args.DeviceStateIs == AStoreDeviceIs.DoubleConnected)
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps595), null);
                }

                // The saved id is read and then cleared before the restore attempt. A successful
                // restore saves it again through UpdateSelectPhoneVM; otherwise the final
                // assignment below writes the current id, or an empty string.
                string lastSelectedDeviceId = Settings.Default.LastSelectedDeviceId;
                Settings.Default.LastSelectedDeviceId = string.Empty;

                if (string.IsNullOrEmpty(CurrentSelectedDeviceID))
                {
                    if (!string.IsNullOrEmpty(lastSelectedDeviceId) && _deviceGroupList != null)
                    {
                        foreach (AStoreDeviceGroup deviceGroup in _deviceGroupList)
                        {
                            if( deviceGroup.DeviceList != null)
                            {
                                foreach (AStoreDevice device in deviceGroup.DeviceList)
                                {
                                    // Both sides are upper-cased, so a saved id "abc" matches a
                                    // group device "ABC".
                                    if (device.DeviceId.ToUpperInvariant() == lastSelectedDeviceId.ToUpperInvariant())
                                    {
                                        CurrentSelectedDeviceID = device.DeviceId;
                                        CurrentSelectedDeviceGrpID = device.DeviceGroupId;
                                        CurrentSelectedDeviceName = device.DeviceName;
                                        CurrentSelectedDevicePlatform = device.DevicePlatform;
                                        CurrentSelectedDevicePlatformVer = device.DevicePlatformVer;
                                        CurrentSelectPhoneStatus = SelectedPhoneStatus.UserSelected;
                                        UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(CurrentSelectedDeviceID, CurrentSelectedDeviceGrpID, CurrentSelectedDeviceName, String.Empty, this.CurrentSelectPhoneStatus));
                                        // Returning skips the final save below.
                                        // UpdateSelectPhoneVM has already stored the id for a
                                        // device that is in the supported list.
                                        return;
                                    }
                                }
                            }
                        }
                        // A saved id that matches no group device opens the platform chooser with
                        // the supported-device XML and the dummy flag.
                        OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(_supportedDeviceListXML, _isDummyDeviceConnect));
                    }
                    else if (!string.IsNullOrEmpty(CurrentGALSAREN))
                    {
                        // With no saved id, the chooser opens only when CurrentGALSAREN is
                        // non-empty. Otherwise nothing is shown.
                        OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(_supportedDeviceListXML, _isDummyDeviceConnect));
                    }
                }
                // Saves whatever selection remains, which is an empty string when nothing is
                // selected.
                Settings.Default.LastSelectedDeviceId = CurrentSelectedDeviceID;
            }
        }

        #endregion private member

        #region protected member

        /// <summary>
        /// Applies a selection change and tells listeners about it. The status and ids are copied
        /// from args first, and the supported-device XML is parsed again on each call. Each
        /// SelectType then resolves the name and image, or clears the selection. For accepted
        /// changes the navigation history is reset, and the handler gets the resulting args.
        /// </summary>
        protected void UpdateSelectPhoneVM(SelectedPhoneChangedArgs args )
        {
            string productImgUrl = string.Empty;
            SelectedPhoneChangedArgs resultArg = null;
            
            this.CurrentSelectPhoneStatus = args.SelectType;
            this.CurrentSelectedDeviceID = args.deviceId;
            this.CurrentSelectedDeviceGrpID = args.deviceGroupId;
            
            DeviceList deviceList = AStoreModelParsingUtil.ParsingDeviceList(_supportedDeviceListXML);
            // 단말 선택
            if (args.SelectType == SelectedPhoneStatus.UserSelected)
            {
                string platform, platformVer;
                // A user selection takes both platform and version from the store-common lookup.
                // The connected path instead keeps the version reported by the device.
                GetDevicePlatformVerFromStoreCommon(args.deviceId, out platform, out platformVer);
                CurrentSelectedDevicePlatform = platform;
                CurrentSelectedDevicePlatformVer = platformVer;
                // The name is cleared first, so an id missing from the list leaves it empty, which
                // the check below uses to detect that case.
                CurrentSelectedDeviceName = string.Empty;

                foreach (Device device in deviceList.Devices)
                {
                    if (device.DeviceID.ToUpperInvariant() == args.deviceId.ToUpperInvariant())
                    {
                        CurrentSelectedDeviceName = device.DeviceName;
                        CurrentSelectedDeviceID = device.DeviceID;
                        CurrentSelectedDeviceGrpID = device.DeviceGroupID;
                        productImgUrl = device.DeviceImg;
                        break;
                    }
                }

                // No match means both fields are still empty. The NotSupported state is then fed
                // back into the device handler. That handler shows the compatibility popup, and
                // because the state isn't Connected it also runs its restore-or-chooser tail.
                if (productImgUrl == string.Empty && CurrentSelectedDeviceName == string.Empty)
                {
                    // 지원되지 않는 디바이스임
                    _deviceEngine_AstoreDeviceChangedHandler(null, new AStoreDeviceEventArgs(AStoreDeviceIs.NotSupported, null));

                    resultArg = new SelectedPhoneChangedArgs( string.Empty, string.Empty, StringResource.AllSearchStr, @"pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png", args.SelectType);

                    // Returning here skips raising _selectedPhoneChangedHandler, so listeners get no change for an
                    // unsupported choice.
                    return;
                }
                else
                {
                    // Only ids found in the supported list are saved as the last selected device.
                    Settings.Default.LastSelectedDeviceId = args.deviceId;
                    resultArg = new SelectedPhoneChangedArgs(args.deviceId, args.deviceGroupId, CurrentSelectedDeviceName, productImgUrl, args.SelectType);

                    // Navigation History reset
                    NavigateHistoryReset();
                }
            }
            else if (args.SelectType == SelectedPhoneStatus.DeviceConnected)
            {
                // Matching works the same way as the user-selected branch, but the platform fields
                // are left as the caller set them.
                foreach (Device device in deviceList.Devices)
                {
                    if (device.DeviceID.ToUpperInvariant() == args.deviceId.ToUpperInvariant())
                    {
                        CurrentSelectedDeviceName = device.DeviceName;
                        CurrentSelectedDeviceID = device.DeviceID;
                        CurrentSelectedDeviceGrpID = device.DeviceGroupID;
                        productImgUrl = device.DeviceImg;
                        break;
                    }
                }

                if (productImgUrl == string.Empty && CurrentSelectedDeviceName == string.Empty)
                {
                    #region Create Connection Status Warning Message
                    // For an unsupported connected device a system popup opens. Only after it
                    // closes is Disconnected fed to the device handler, which switches the status
                    // to user-selected and rebuilds My Downloads. The method returns at once, so
                    // listeners aren't notified from here.
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.NotSupportedDeviceSys, result =>
                    {
                        _deviceEngine_AstoreDeviceChangedHandler(null, new AStoreDeviceEventArgs(AStoreDeviceIs.Disconnected, null));

                        resultArg = new SelectedPhoneChangedArgs(string.Empty, string.Empty, StringResource.AllSearchStr, @"pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png", args.SelectType);
                    });
                    #endregion

                    return;
                }
                else
                {
                    Settings.Default.LastSelectedDeviceId = args.deviceId;
                    resultArg = new SelectedPhoneChangedArgs(args.deviceId, CurrentSelectedDeviceGrpID, CurrentSelectedDeviceName, productImgUrl, args.SelectType);

                    // Navigation History reset
                    NavigateHistoryReset();
                }
            }
            else if (args.SelectType == SelectedPhoneStatus.NoneOrAll)
            {
                // Clearing the selection empties the platform fields and the saved id, and sends
                // the "all" placeholder name and default image. The reload flag is passed on, and
                // history is reset only when it is true.
                CurrentSelectedDevicePlatform = string.Empty;
                CurrentSelectedDevicePlatformVer = string.Empty;

                Settings.Default.LastSelectedDeviceId = string.Empty;

                resultArg = new SelectedPhoneChangedArgs(string.Empty, string.Empty, StringResource.AllSearchStr, @"pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png", args.SelectType, args._needReload);

                if (args._needReload == true)
                {
                    // Navigation History reset
                    NavigateHistoryReset();
                }
            }

            // If SelectType matched none of the three branches, resultArg is still null when the
            // handler is raised.
            if (_selectedPhoneChangedHandler != null)
                _selectedPhoneChangedHandler(this, resultArg);
        }

        /// <summary>
        /// Returns false only when a Windows Mobile device is both connected and the current
        /// selection, and either _downloadTable has entries or some download status item is active.
        /// Every other case returns true.
        /// </summary>
        protected bool CheckPrevPurchaseActionWM()
        {
            if (AStoreDeviceEngineUtil.IsDeviceConnected() == true
                && CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected
                && AStoreDeviceEngineUtil.IsWindowsMobileDevice() == true)
            {
                if (_downloadTable.Count > 0)
                {
                    return false;
                }

                // The manager's items are copied into a new list before the loop, so it iterates a
                // snapshot.
                List<DownloadStatusItem> dwnStatusItems = new List<DownloadStatusItem>(DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus));
                foreach (DownloadStatusItem item in dwnStatusItems)
                {
                    if (AStoreUtil.IsActiveItem(item.Status))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Starts at most one waiting item per call. Nothing happens when the queue is empty or
        /// _downloadList already holds two or more items. For example, with one active item the
        /// head is taken, leaving two in _downloadList.
        /// </summary>
        protected void ShootWaitingItem()
        {
            // there are no list into the waiting list
            if(_downWaitingList2.Count == 0)
            {
                return;
            }

            AStoreRequestArgs args = null;
            WaitingItemMode mode = WaitingItemMode.ReDownMode;
            DownloadStatusItem item = null;
            int serviceID = 0;
            int currentDownloadCount = 0;

            currentDownloadCount = _downloadList.Count;
            if (currentDownloadCount > 1)
            {
                return;
            }

            // get a item from the head of the list
            mode = _downWaitingList2[0].Mode;
            // The head's fields are read before it is removed. The item joins _downloadList before
            // its request is sent, so the count already includes it.
            item = _downWaitingList2[0].Item;
            args = _downWaitingList2[0].Arg;

            // add a item to the download list - change status to "Downloading"
            _downloadList.Add(item);
            // remove a item from the waiting list
            _downWaitingList2.RemoveAt(0);

            AStoreLogger.Information(String.Format("[AStoreCore] {0} has been added to _downloadList. Download Mode : {1}",
                            item.ProductName,
                            mode.ToString()));

            AStoreLogger.Information(String.Format("[AStoreCore] Current item count of _downloadList : {0}", _downloadList.Count));

            // Each mode casts the args to its expected request type. If the cast fails, no request
            // is sent, but the item stays in _downloadList.
            switch (mode)
            {
                case WaitingItemMode.FreeMode:
                    AStoreFreePurchaseCompleteRequestArgs freargs = args as AStoreFreePurchaseCompleteRequestArgs;
                    if (freargs != null)
                    {
                        // RequestService returns a service id. InsertHashCodeToItem then records
                        // that id on the download status entry with the args' item key.
                        serviceID = RequestService(AStoreServiceRequest.purchaseCompleteEx, GetServiceCallBackFunction(AStoreServiceRequest.purchaseCompleteEx), freargs, item);
                        DownloadManager.InsertHashCodeToItem(freargs.GetItemKey, serviceID, DownloadManagerType.DownloadStatus);
                    }
                    break;

                case WaitingItemMode.PaidMode:
                    AStorePaidPurchaseCompleteRequestArgs paidargs = args as AStorePaidPurchaseCompleteRequestArgs;
                    if (paidargs != null)
                    {
                        // The specific payment subtypes are tested before the general case. The
                        // general case sets the PG type from StoreCommon and uses
                        // purchaseCompleteEx.
                        if (paidargs is AStoreCyberCashPurchaseCompleteRequestArgs)
                        {
                            serviceID = RequestService(AStoreServiceRequest.purchaseCyberCashComplete, GetServiceCallBackFunction(AStoreServiceRequest.purchaseCyberCashComplete), paidargs, item);
                        }
                        else if (paidargs is AStorePrePaidPurchaseCompleteRequestArgs)
                        {
                            serviceID = RequestService(AStoreServiceRequest.purchasePPCComplete, GetServiceCallBackFunction(AStoreServiceRequest.purchasePPCComplete), paidargs, item);
                        }
                        else if (paidargs is AStoreKorMicroPurchaseRequestArgs)
                        {
                            serviceID = RequestService(AStoreServiceRequest.purchaseMicroComplete, GetServiceCallBackFunction(AStoreServiceRequest.purchaseMicroComplete), paidargs, item);
                        }
                        else if (paidargs != null)
                        {
                            // PG사 화면 셋팅
                            paidargs.PGType = StoreCommon.PGType;
                            serviceID = RequestService(AStoreServiceRequest.purchaseCompleteEx, GetServiceCallBackFunction(AStoreServiceRequest.purchaseCompleteEx), paidargs, item);
                        }
                        else
                        {
                            AStoreLogger.Error(String.Format("[AStoreCore] Undefined paid product download event! Received argument type is {0}", paidargs));
                            DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                            DownloadManager.UpdateErrorMessage(item.Key, StringResource.CNomalError);
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, null);
                            break;
                        }
                        DownloadManager.InsertHashCodeToItem(paidargs.GetItemKey, serviceID, DownloadManagerType.DownloadStatus);
                    }
                    break;
                case WaitingItemMode.ReDownMode:
                    AStoreReDownloadCompleteRequestArgs reDownloadargs = args as AStoreReDownloadCompleteRequestArgs;
                    if (reDownloadargs != null)
                    {
                        // Re-downloads use the RequestService overload that takes no status item.
                        serviceID = RequestService(AStoreServiceRequest.downLoad, GetServiceCallBackFunction(AStoreServiceRequest.downLoad), reDownloadargs);
                        DownloadManager.InsertHashCodeToItem(reDownloadargs.GetItemKey, serviceID, DownloadManagerType.DownloadStatus);
                    }
                    break;
            }
        }

        protected void RefreshDownLoadStatusItems()
        {
            DownloadManager.RefreshMyDownloadStatusItem();
        }

        /// <summary>
        /// The local data engine counts updates and not-installed items from
        /// _updatedPurchaseHistoryListXML, using the given device and account values.
        /// </summary>
        protected void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, string imei, string emailId, string deviceGrpId, string devicePlatformVer)
        {
            _localDataEngine.RefreshUpdateNotInstalledCount(out updateCount, out notInstalledCount, _updatedPurchaseHistoryListXML, imei, emailId, deviceGrpId, devicePlatformVer);
        }

        /// <summary>
        /// The overloads chain with defaults: the updated purchase list, then the limited list with
        /// isAllDimmed false.
        /// </summary>
        protected void RefreshMyDownloads()
        {
            RefreshMyDownloads(_updatedPurchaseHistoryListXML);
        }

        protected void RefreshMyDownloads(XDocument updateList)
        {
            RefreshMyDownloads(updateList, _limitedPurchaseHistoryListXML, false);
        }

        protected void RefreshMyDownloads(XDocument updateList, XDocument limitedList, bool isAllDimmed)
        {
            AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is started.");

            // Nothing is rebuilt while either XML document is null, and no event is raised.
            if ((updateList != null) && (limitedList != null))
            {
                // Purchase History List에서 my download List를 생성 & 로컬 데이터 Refresh
                AStoreMyDownloadsArgs args = _myDownArgs;
                if (args != null)
                {
                    DownloadStatusItems items = null;
                    // The device group, IMEI and platform version come from the currently
                    // connected device, not from the CurrentSelected* properties. They are
                    // combined with the account email and the filter and sort in _myDownArgs.
                    items = _localDataEngine.RefreshLocalData( updateList, limitedList, args, AStoreDeviceEngineUtil.GetConnectedDeviceGrpID(), AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(), AStoreDeviceEngineUtil.GetConnectedPlatformVersion(), CurrentEMailID, isAllDimmed);

                    if (items == null)
                    {
                        AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is failed.");
                        return;
                    }

                    // The items are published as a model-loaded event with id 0 and request type
                    // localDonwloadData.
                    ShootModelLoaded<DownloadStatusItems>(new ModelLoadedEventArgs(0, items, AStoreServiceRequest.localDonwloadData));
                }
            }
        }

        /// <summary>
        /// Nothing changes when item is null or the local data has no entry for it. Otherwise the
        /// refreshed item replaces the one in the MyDownloads list.
        /// </summary>
        protected void RefreshMyDownloadsItem(DownloadStatusItem item, bool doHash)
        {
            DownloadStatusItem updatedItem = null;
            if (item != null)
            {
                updatedItem = _localDataEngine.GetDownloadItemFromLocalData( item, doHash, false);
            }

            if (updatedItem == null)
            {
                return;
            }

            DownloadManager.RefreshMyDownloadsItem(updatedItem, DownloadManagerType.MyDownloads);
        }

        /// <summary>
        /// A null url, data or callback makes the call do nothing, and the callback is never
        /// invoked.
        /// </summary>
        protected void RequestQuavilorDRM(string url, string data, Action<int, XDocument, object> callback)
        {
            if ((url != null) && (data != null) && (callback != null))
            {
               _webDataEngine.RequestDrm( url, data, callback);
            }
        }

        /// <summary>
        /// True only when FreeYN parses as true and TnbYn does not. For example, FreeYN true and
        /// TnbYn true gives false; IsTryProduct covers that case. A null product also gives false.
        /// </summary>
        protected bool IsFreeProduct(Product product)
        {
            bool isTrial = false; 
            if (product != null && AStoreDataParsingUtil.ParseBooleanValue(product.FreeYN) && !AStoreDataParsingUtil.ParseBooleanValue(product.TnbYn))
                isTrial = true;
            return isTrial;
        }

        /// <summary>
        /// A null product gives false; otherwise the result is TnbYn parsed as a boolean.
        /// </summary>
        protected bool IsTryProduct(Product product)
        {
            bool isTry = false;
            if (product != null)
                isTry = AStoreDataParsingUtil.ParseBooleanValue(product.TnbYn);
            return isTry;
        }

        /// <summary>
        /// Only on Windows Mobile, this sends an install failure with a disconnect error to the
        /// install handler, as if the device had dropped.
        /// </summary>
        protected void CancelCurrentWmSideloadingItem() // for personalization control
        {
            if (AStoreDeviceEngineUtil.GetConnectedDevicePlatform() == AStorePlatformType.Windows_Mobile)
                _deviceEngine_AStoreInstallHandler(null, new AStoreInstallEventArgs(AStoreInstallStatus.InstallFail, AStoreInstallError.Disconnect));
        }

        #endregion protected member
    }

    #endregion abstract class AStoreCore
}
