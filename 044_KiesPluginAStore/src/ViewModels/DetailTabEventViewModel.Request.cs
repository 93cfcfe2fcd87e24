/*
 * Holds the event tab's request arguments and turns an event response into a ProductEvent with its
 * list of products. The constructor stores the product ID and marks the tab as loading. The
 * callback fills the event fields from the root element and adds one Product for each product
 * child. It then publishes the result, or null on an error code, and always clears loading.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    public partial class DetailTabEventViewModel
    {

#region Private Member
        private AStoreDetailTabRequestArgs _args;

#endregion
#region Public Member - Properties
#endregion
#region Override Functions
        #endregion

        #region Constructor and Destructor and Init
        public DetailTabEventViewModel(string productID)
        {
            // Built the same way as the other detail tabs: the product ID, two empty strings and
            // "1".
            _args = new AStoreDetailTabRequestArgs(productID, string.Empty, string.Empty, "1");
            IsLoading = true;
        }
        ~DetailTabEventViewModel()
        {
        }
        #endregion
        #region The Callback for Event.as
        /// <summary>
        /// Unlike the description callback, this always assigns ProductEvent at the end, so an
        /// unsuccessful response replaces any earlier event with null.
        /// </summary>
        private void CallbackEvent(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            // Stays null unless the result code is "0"; that null is what gets published for error
            // codes.
            ProductEvent item = null;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    // The discount, free, rate and end-date values are kept as the raw strings
                    // from the response; nothing is parsed or checked here.
                    case "0":
                        item = new ProductEvent();
                        item.DiscountYN = AStoreXmlUtil.GetElementValue(xDoc.Root, "discountYn");
                        item.FreeYN = AStoreXmlUtil.GetElementValue(xDoc.Root, "freeYn");
                        item.RatePercent = AStoreXmlUtil.GetElementValue(xDoc.Root, "ratePercent");
                        item.AvailEndDate = AStoreXmlUtil.GetElementValue(xDoc.Root, "availEndDate");
                        item.EventExplain = AStoreXmlUtil.GetElementValue(xDoc.Root, "eventExplain");

                        ObservableCollection<Product> collection = new ObservableCollection<Product>();
                        Product tmp;
                        // Only direct children named product are read. A response with none gives
                        // an empty collection, not null.
                        foreach (XElement node in xDoc.Root.Elements("product"))
                        {
                            tmp = new Product();
                            tmp.ContentImgSmall = AStoreXmlUtil.GetElementValue(node, "contentImgfileNm");
                            tmp.ProductName = AStoreXmlUtil.GetElementValue(node, "productName");
                            tmp.CategoryName = AStoreXmlUtil.GetElementValue(node, "categoryName");
                            tmp.AverageRating = AStoreXmlUtil.GetElementValue(node, "averageRating");
                            tmp.NormalPrice = AStoreXmlUtil.GetElementValue(node, "normalPrice");
                            collection.Add(tmp);
                        }
                        item.Products = collection;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[DetailTabEventViewModel] An unhandled resultCode for productEvent.as - resultCode : {0}", resultCode));
                        // Makes sure an error code publishes null rather than a partly built
                        // event.
                        item = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                // If an exception is raised after item was created, that partly filled item is
                // still published below.
                AStoreLogger.Error("[DetailTabEventViewModel] An exception has occurred while parse response of event.as!", ex);
            }

            // Assigned after the try/catch, so the tab always receives a result, either an event
            // or null, before loading ends.
            ProductEvent = item;
            IsLoading = false;
        }
        #endregion
    }
}
