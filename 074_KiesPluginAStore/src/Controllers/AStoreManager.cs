/*
 * Handles the logout reply from the store service by moving the user off the current page, and
 * builds download queue entries from product data. On logout, the type of the active page view
 * model decides between going home and resetting navigation. The product conversion copies the
 * display and size fields, maps the numeric content type to an application kind, and adds order
 * details for purchased products. Each new entry gets a unique key and starts in the Ready state.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Web;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using System.Management;

using Kies.Interface.Framework;
using Kies.UI.Dialogs;

using Kies.Plugin.AStore.Views;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Dialogs;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views.Controls;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public sealed partial class AStoreManager
    {

#region - Definition -
#endregion
#region - Constructors -
#endregion
#region - Public Method -
#endregion
#region - Protected Method -
#endregion
#region - Job Methods -
#endregion
#region - Request Methods -
#region - Main Tab -
#endregion
#region - My Tab -
#endregion
#region - Search Tab -
#endregion
#region - Purchase History Tab -
#endregion
#region - Q & A Tab -
#endregion
#region - Coupons -
#endregion
#region - General -
#endregion
#endregion
#region - Service Callback Functions -
#region - Platform Ver Check -
#endregion

        /// <summary>
        /// Does nothing when no page is active; the reply document is not read here.
        /// </summary>
        private void CallbackLogOut(int requestID, XDocument xDoc)
        {
            PageViewModelBase currentPage = _navigationEngine.CurrentActivePageVM;

            if (currentPage != null)
            {
                Type currentPageType = currentPage.GetType();

                // Type equality is exact, so a subclass of one of these nine view models falls
                // through to the reset branch.
                if (currentPageType.Equals(typeof(PersonalProfileViewModel)) ||
                    currentPageType.Equals(typeof(ProfileModifyViewModel)) ||
                    currentPageType.Equals(typeof(PurchaseHistoryListViewModel)) ||
                    currentPageType.Equals(typeof(PurchaseHistoryViewModel)) ||
                    currentPageType.Equals(typeof(ReportAnIssueViewModel)) ||
                    currentPageType.Equals(typeof(WishListViewModel)) ||
                    currentPageType.Equals(typeof(QnaListViewModel)) ||
                    currentPageType.Equals(typeof(QnaDetailViewModel)) ||
                    currentPageType.Equals(typeof(MyCouponListViewModel)))
                {
                    NavigateHome();
                }
                else
                {
                    NavigateReset();
                }
            }
        }

        #endregion

        #region - Misc -
        /// <summary>
        /// Returns a fresh item on each call; the product itself is not modified.
        /// </summary>
        private DownloadStatusItem GetDownloadStatusItemFromProduct(Product product)
        {
            DownloadStatusItem result = new DownloadStatusItem();

            result.ProductId = product.ProductID;
            result.ProductName = product.ProductName;
            result.CategoryName = product.CategoryName;
            // The big image is used only when the small one is exactly empty; a null small image
            // is copied as null.
            result.ContentImgSmall = product.ContentImgSmall == string.Empty ? product.ContentImgBig : product.ContentImgSmall;
            result.SellerName = product.SellerName;
            result.Version = product.ProductVersion;
            // Stamps the local time as a 14-digit year-to-seconds string.
            result.DownloadDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            result.SellingPrice = product.SellingPrice;
            result.FileSize = product.FileSize;

            // Removes everything from the first "MB" onward, so "12.5MB" becomes "12.5"; any
            // whitespace before the unit stays in the value.
            if (result.FileSize.Contains("MB"))
            {
                // "238.7\n                        MB" 와 같은 파일 사이즈도 존재
                result.FileSize = result.FileSize.Remove(result.FileSize.IndexOf("MB"));
            }

            result.AvailableDevice = product.AvailableDevice;

            // Codes "6" and "7" share kinds with "1" and "2", and any unknown or missing code
            // falls back to Native_App.
            switch (product.ContentType)
            {
                case "1":
                    result.ApplType = AStoreApplType.Native_App;
                    break;
                case "2":
                    result.ApplType = AStoreApplType.Native_Widget;
                    break;
                case "3":
                    result.ApplType = AStoreApplType.Java_App;
                    break;
                case "4":
                    result.ApplType = AStoreApplType.Agent_App;
                    break;
                case "5":
                    result.ApplType = AStoreApplType.Theme_App;
                    break;
                case "6":
                    result.ApplType = AStoreApplType.Native_App;
                    break;
                case "7":
                    result.ApplType = AStoreApplType.Native_Widget;
                    break;
                default:
                    result.ApplType = AStoreApplType.Native_App;
                    break;
            }

            // Only purchased products carry an order ID, a device IMEI and an update flag; other
            // products leave these fields at their defaults.
            if (product is PurchaseProduct)
            {
                result.OrderID = (product as PurchaseProduct).OrderID;
                result.Imei = (product as PurchaseProduct).Imei;

                bool updateYN = false;
                // bool.TryParse accepts only "true" or "false" in any letter case, so a value such
                // as "Y" leaves the flag false.
                bool.TryParse((product as PurchaseProduct).UpdateYN, out updateYN);

                result.UpdateYn = updateYN;
            }

            // The key is set after all fields are filled, and the entry then starts in the Ready
            // state.
            result.SetUniqueKey();
            result.Status = SideLoadingStatus.Ready;

            return result;
        }

#endregion
#region - FaćadeⅢ -
#region - Common -
#endregion
#region - Navigation -
#endregion
#region - Message Box -
#region - Manage Tab -
#endregion
#endregion
#region - Layer Popup -
#endregion
#region - Flash Frame -
#region - Error Case -
#endregion
#endregion
#region - Dialog -
#endregion
#region - External - 
#endregion
#endregion
    }
}
