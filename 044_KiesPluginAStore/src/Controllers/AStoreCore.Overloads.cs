/*
 * Refreshes the user's download list from local data, forwards DRM requests to the web data
 * engine, and decides whether a product is free. RefreshMyDownloads passes the update list, the
 * connected device's group ID, IMEI and platform version, and the current e-mail ID to the local
 * data engine. It then publishes the result as a model-loaded event.
 */
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract partial class AStoreCore
    {

#region [Members]
#endregion
#region [Constructor/Destructor]
#endregion

        protected void RefreshMyDownloads(XDocument updateList, bool isAllDimmed)
        {
            AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is started.");

            DownloadStatusItems items = _localDataEngine.RefreshLocalData(updateList, _myDownArgs, AStoreDeviceEngineUtil.GetConnectedDeviceGrpID(), AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(), AStoreDeviceEngineUtil.GetConnectedPlatformVersion(), CurrentEMailID, isAllDimmed);
            // When the engine returns null, no event is raised, so listeners keep whatever data
            // they last received.
            if (items == null)
            {
                AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is failed.");
                return;
            }

            this.ShootModelLoaded<DownloadStatusItems>(new ModelLoadedEventArgs(0, items, AStoreServiceRequest.localDonwloadData));
        }

        protected void RequestQuavilorDRM(string url, string data, Action<int, XDocument> callback)
        {
            // The web data engine invokes the callback with an int and an XDocument.
            _webDataEngine.RequestDrm(url, data, callback);
        }

        protected bool IsFreeProduct(DownloadStatusItem item)
        {
            string freeYN = item.SellingPrice;
            bool isFree = false;

            // The ordinal, case-sensitive comparison means only the exact text "true" counts as
            // free, so "True", "false" or any other price string returns false.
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
    }
}
