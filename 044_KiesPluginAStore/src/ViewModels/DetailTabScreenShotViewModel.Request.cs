/*
 * Holds the screenshot tab's request arguments and turns a screenshot response into a list of
 * image entries. The constructor stores the product ID and marks the tab as loading. On result
 * code "0" the callback reads four fixed image elements, wraps them in a ScreenShotImgList and
 * publishes it through ListScreenShotImg. Other codes and exceptions are logged, and loading is
 * cleared in every case.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class DetailTabScreenShotViewModel
    {
        #region Private Member
        private AStoreDetailTabRequestArgs _args;

#endregion
#region Public Member - Properties
#endregion
#region Override Functions
        #endregion

        #region Constructor and Destructor and Init
        public DetailTabScreenShotViewModel(string productID)
        {
            // The same argument pattern as the other detail tabs: the product ID, two empty
            // strings and "1".
            _args = new AStoreDetailTabRequestArgs(productID, string.Empty, string.Empty, "1");
            IsLoading = true;
        }

        ~DetailTabScreenShotViewModel()
        {
        }
        #endregion

        #region The Callback for ScreenShot.as

        /// <summary>
        /// Replaced by a new list on each successful response. It is left as it was when the code
        /// is not "0" or parsing fails.
        /// </summary>
        List<ScreenShotImg> ImagSourceList;
        /// <summary>
        /// requestID is not read.
        /// </summary>
        private void CallbackScreenShot(int requestID, XDocument xDoc)
        {
            ScreenShotImg item = null;
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        // The list always holds exactly four entries, from img1b to img4b in that
                        // order. An entry is added even when its element is absent, taking
                        // whatever GetElementValue returns for it.
                        ImagSourceList = new List<ScreenShotImg>();
                        item = new ScreenShotImg();
                        item.ImageUrl = AStoreXmlUtil.GetElementValue(xDoc.Root, "img1b");
                        ImagSourceList.Add(item);
                        item = new ScreenShotImg();
                        item.ImageUrl = AStoreXmlUtil.GetElementValue(xDoc.Root, "img2b");
                        ImagSourceList.Add(item);
                        item = new ScreenShotImg();
                        item.ImageUrl = AStoreXmlUtil.GetElementValue(xDoc.Root, "img3b");
                        ImagSourceList.Add(item);
                        item = new ScreenShotImg();
                        item.ImageUrl = AStoreXmlUtil.GetElementValue(xDoc.Root, "img4b");
                        ImagSourceList.Add(item);

                        // A new wrapper is built on each success rather than changing the
                        // published one, so assigning ListScreenShotImg replaces the whole value.
                        ScreenShotImgList screenshotimgList = new ScreenShotImgList();
                        screenshotimgList.ScreenShotImgs = ImagSourceList;
                        ListScreenShotImg = screenshotimgList;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[DetailTabScreenShotViewModel] An unhandled resultCode for screenShot.as - resultCode : {0}", resultCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[DetailTabScreenShotViewModel] An exception has occurred while parse response of screenShot.as!", ex);
            }
            // Runs after the try/catch, so the loading state ends on success, on an error code or
            // on an exception.
            IsLoading = false;
        }
        #endregion
    }
}
