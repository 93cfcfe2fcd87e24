using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Printing;

using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Commons;

using Kies.Interface.Framework;

using Microsoft.Win32;

namespace Kies.Plugin.AStore.Controllers
{
    #region abstract class AStoreCore

    public abstract partial class AStoreCore
    {

#region private member
#endregion private member
        internal Dictionary<string, string> _deviceNameDic = new Dictionary<string, string>();
        private string _storeDefaultDeviceId = String.Empty;

        /// <summary>
        /// Engines are started and handlers wired before the selection fields are cleared.
        /// StoreDefaultDeviceId starts as "NoDevice" rather than empty.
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

#region private method
#endregion private member
#region protected member
#region Create Connection Status Warning Message
#endregion

        protected void RefreshDownLoadStatusItems()
        {
            DownloadManager.RefreshMyDownloadStatusItem();
        }

        protected void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, string imei, string emailId, string deviceGrpId, string devicePlatformVer)
        {
            _localDataEngine.RefreshUpdateNotInstalledCount(out updateCount, out notInstalledCount, _updatedPurchaseHistoryListXML, imei, emailId, deviceGrpId, devicePlatformVer);
        }

        protected void RefreshMyDownloads(XDocument updateList, XDocument limitedList, bool isAllDimmed)
        {
            AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is started.");

            // Both lists must be present; if either is null nothing is refreshed and nothing is
            // logged as failed.
            if ((updateList != null) && (limitedList != null))
            {
                // Purchase History List에서 my download List를 생성 & 로컬 데이터 Refresh
                AStoreMyDownloadsArgs args = _myDownArgs;
                if (args != null)
                {
                    DownloadStatusItems items = null;
                    // The local data is built for the connected device's group, IMEI and platform
                    // version, not for the selected phone.
                    items = _localDataEngine.RefreshLocalData( updateList, limitedList, args, AStoreDeviceEngineUtil.GetConnectedDeviceGrpID(), AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(), AStoreDeviceEngineUtil.GetConnectedPlatformVersion(), CurrentEMailID, isAllDimmed);

                    if (items == null)
                    {
                        AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is failed.");
                        return;
                    }

                    // A null result from RefreshLocalData above means nothing is published.
                    ShootModelLoaded<DownloadStatusItems>(new ModelLoadedEventArgs(0, items, AStoreServiceRequest.localDonwloadData));
                }
            }
        }

        protected void RequestQuavilorDRM(string url, string data, Action<int, XDocument, object> callback)
        {
            // The request is dropped without notice if the url, data or callback is null.
            if ((url != null) && (data != null) && (callback != null))
            {
               _webDataEngine.RequestDrm( url, data, callback);
            }
        }

        /// <summary>
        /// A null product gives false.
        /// </summary>
        protected bool IsTryProduct(Product product)
        {
            bool isTry = false;
            if (product != null)
                isTry = AStoreDataParsingUtil.ParseBooleanValue(product.TnbYn);
            return isTry;
        }

        /// <summary>
        /// For a Windows Mobile device this reports an install failure with a Disconnect error
        /// through the install handler. For any other platform it does nothing.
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
