/*
 * Loads the event details of one product. LoadModel hands the stored request arguments to the
 * manager's ProductEvent job, with CallbackEvent as the callback. CallbackEvent turns the XML
 * reply into a ProductEvent with its list of products and publishes it through the ProductEvent
 * property. The constructor raises IsLoading, and the callback lowers it once parsing ends.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Linq;

using CalleVex.UI.Common;
using CalleVex.Common;

using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Models;

using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Controllers.Utils;


namespace CalleVex.Widget.AStore.ViewModels
{
    public class DetailTabEventViewModel : PageItemViewModelBase
    {

        private ProductEvent _productEvent;

        private AStoreDetailTabRequestArgs _args;

        public ProductEvent ProductEvent
        {
            get { return _productEvent; }
            set
            {
                _productEvent = value;
                OnPropertyChanged("ProductEvent");
            }
        }

        /// <summary>
        /// _args로 모델을 갱신합니다.
        /// </summary>
        public override void LoadModel()
        {
            Manager.DoManagerJob(AStoreManagerJob.ProductEvent, this, _args, CallbackEvent);
        }

        public DetailTabEventViewModel(String productID)
        {
            // The request carries only the product ID. The two middle values are left empty and
            // the last is fixed at "1".
            _args = new AStoreDetailTabRequestArgs(productID, string.Empty, string.Empty, "1");

            // Stays true until CallbackEvent runs, whether the reply parses or not.
            this.IsLoading = true;
        }

        ~DetailTabEventViewModel()
        {
        }

        private void CallbackEvent(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            ProductEvent pEvent = new ProductEvent();

            try
            {
                // XElement.Element returns null for a missing child, so a missing element here or
                // below throws on .Value and lands in the catch. In that case ProductEvent keeps
                // its previous value.
                resultCode = xDoc.Root.Element("resultCode").Value;
                switch (resultCode)
                {
                    // "0" is the only code treated as success. Any other code publishes null and
                    // is logged.
                    case "0":
                        pEvent.DiscountYN = xDoc.Root.Element("discountYn").Value;
                        pEvent.FreeYN = xDoc.Root.Element("freeYn").Value;
                        pEvent.RatePercent = xDoc.Root.Element("ratePercent").Value;
                        pEvent.AvailEndDate = xDoc.Root.Element("availEndDate").Value;
                        pEvent.EventExplain = xDoc.Root.Element("eventExplain").Value;
                        ObservableCollection<Product> _products = new ObservableCollection<Product>();
                        // If the reply has no product elements, Products becomes an empty
                        // collection rather than null.
                        foreach (var item in xDoc.Root.Elements("product"))
                        {
                            Product _product = new Product();
                            _product.ContentImgSmall = item.Element("contentImgfileNm").Value;
                            _product.ProductName = item.Element("productName").Value;
                            _product.CategoryName = item.Element("categoryName").Value;
                            _product.AverageRating = item.Element("averageRating").Value;
                            _product.NormalPrice = item.Element("normalPrice").Value;
                            _products.Add(_product);
                        }
                        pEvent.Products = _products;
                        break;
                    default:
                        pEvent = null;
                        AStoreLogger.Error(string.Format("[DetailTabEventViewModel] An unhandled resultCode for productEvent.as - resultCode : {0}", resultCode));
                        break;
                }
                // The setter raises PropertyChanged, so bound views refresh even when the value is
                // null.
                ProductEvent = pEvent;
            }
            catch
            {
                // After a parse failure the user sees a network error popup.
                AStoreLogger.Error("[DetailTabEventViewModel] Failed to parse response of productEvent.as!");
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
            IsLoading = false;
        }
    }
}
