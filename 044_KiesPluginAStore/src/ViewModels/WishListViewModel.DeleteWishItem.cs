/*
 * Handles the response to a wish-item deletion request by reading resultCode from the XML root and
 * then doing nothing, reloading the model or showing an error popup.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class WishListViewModel
    {

        private void CallbackDeleteWishItem(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    // Code "0" takes no action and leaves the current list as shown.
                    case "0":
                        break;
                    // Code "1" reloads the whole model through LoadModel, as the log message says
                    // all items were deleted.
                    case "1":
                        AStoreLogger.Information("[WishListViewModel] All item has been deleted. Now reload current VM.");
                        LoadModel();
                        break;
                    // Any other code is logged and reported in a popup that carries the code
                    // through AStoreSimpleArgs.
                    default:
                        AStoreLogger.Error(string.Format("[WishListViewModel] An unhandled resultCode for deleteWishItem.as - resultCode : {0}", resultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the try, for example from a null xDoc or from LoadModel, is
                // logged and shown as a plain network-error popup through the shared Manager.
                AStoreLogger.Error("[WishListViewModel] An exception has occurred while parse response of deleteWishItem.as!", ex);
                ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
        }
    }
}
