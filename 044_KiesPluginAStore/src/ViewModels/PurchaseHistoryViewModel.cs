/*
 * Backs the detail page for one purchase from the store's purchase history. The constructor only
 * keeps the request arguments, and the page's content arrives later through OnModelLoaded.
 * OnModelLoaded accepts only a purchase-detail reply that carries the current request ID; it
 * stores the product, records the device IMEI and group ID, and mirrors the product into a
 * one-item collection. Three commands then act on that product: one requests a receipt
 * (CallbackReceiptInfo opens it in a popup), one opens a seller report page in the default
 * browser, and one navigates back. A private flag shared by OnPurchaseHistoryIssue and
 * CallbackReceiptInfo stops a second receipt request from starting while one is pending.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class PurchaseHistoryViewModel : PageViewModelBase
    {
        private PurchaseProduct purchaseProduct;
        private MyPageMenuControlViewModel _myPageMenuControlViewModel;
        /// <summary>
        /// Holds at most the single loaded product, so list-style bindings can show the same item
        /// as PurchaseProduct.
        /// </summary>
        private ObservableCollection<PurchaseProduct> purchaseProducts;

        private RelayCommand purchaseHistoryIssueCommand;
        private RelayCommand asktheSellerCommand;
        private RelayCommand gotoPurchaseHistoryListCommand;

        /// <summary>
        /// Set when a receipt request starts and cleared only in CallbackReceiptInfo, so repeated
        /// clicks are ignored until the reply has been handled.
        /// </summary>
        private bool _isReceiptClicked = false;
        private string _currentDeviceImei;
        private string _currentDeviceGroupId;

        public PurchaseProduct PurchaseProduct
        {
            get
            {
                return this.purchaseProduct;
            }
            set
            {
                this.purchaseProduct = value;
                OnPropertyChanged("PurchaseProduct");
            }
        }

        public ObservableCollection<PurchaseProduct> PurchaseProducts
        {
            get
            {
                return this.purchaseProducts;
            }
            // Replacing the collection raises no change notification; OnModelLoaded keeps the same
            // instance and clears and refills it, and the collection's own change events reach
            // bindings.
            set
            {
                this.purchaseProducts = value;
            }
        }

        public System.Windows.Input.ICommand PurchaseHistoryIssueCommand
        {
            get
            {
                if (this.purchaseHistoryIssueCommand == null)
                {
                    this.purchaseHistoryIssueCommand = new RelayCommand((param) => OnPurchaseHistoryIssue(param));
                }
                return this.purchaseHistoryIssueCommand;
            }
        }

        public System.Windows.Input.ICommand AsktheSellerCommand
        {
            get
            {
                if (this.asktheSellerCommand == null)
                {
                    this.asktheSellerCommand = new RelayCommand((param) => OnAsktheSeller(param));
                }
                return this.asktheSellerCommand;
            }
        }

        public System.Windows.Input.ICommand GotoPurchaseHistoryListCommand
        {
            get
            {
                if (this.gotoPurchaseHistoryListCommand == null)
                {
                    this.gotoPurchaseHistoryListCommand = new RelayCommand((param) => OnGotoPurchaseHistoryList(param));
                }
                return this.gotoPurchaseHistoryListCommand;
            }
        }

        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                // Each read builds a new menu view model preselected on the purchase history
                // entry, so the getter never returns a cached instance.
                this._myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.PurchaseHistoryList);
                return this._myPageMenuControlViewModel;
            }
        }

        public string CurrentDeviceImei
        {
            get
            {
                return _currentDeviceImei;
            }
            set
            {
                _currentDeviceImei = value;
                OnPropertyChanged("CurrentDeviceImei");
            }
        }

        public string CurrentDeviceGroupId
        {
            get
            {
                return _currentDeviceGroupId;
            }
            set
            {
                _currentDeviceGroupId = value;
                OnPropertyChanged("CurrentDeviceGroupId");
            }
        }

        public PurchaseHistoryViewModel(AStorePurchaseDetailRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            // The arguments are kept in the base class field; the load itself is started
            // elsewhere, and its reply comes back through OnModelLoaded.
            this._currentArgument = args;
            // Created empty so bindings have a collection before the detail reply arrives.
            PurchaseProducts = new ObservableCollection<PurchaseProduct>();
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for other services, or for an earlier request, carry a different service
            // type or request ID and are dropped here, together with the call to the base handler.
            if (e.ServiceType == AStoreServiceRequest.purchaseHistoryDetail && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is PurchaseProduct)
                {
                    PurchaseProduct purchaseProduct = e.Model as PurchaseProduct;

                    // Prices are compared as strings. "1.99" and "1.99" match, so NormalPrice
                    // becomes empty and only the selling price is left; "1.99" and "1.990" do not
                    // match, so both stay.
                    if (purchaseProduct != null && purchaseProduct.NormalPrice == purchaseProduct.SellingPrice)
                    {
                        purchaseProduct.NormalPrice = string.Empty;
                    }

                    this.PurchaseProduct = purchaseProduct;

                    this.CurrentDeviceImei = Manager.GetDeviceIMEI();
                    // Without a connected device the group ID is set to an empty string rather
                    // than keeping the value from an earlier load.
                    if (Manager.IsDeviceConnected())
                    {
                        this.CurrentDeviceGroupId = Manager.CurrentSelectedDeviceGrpID;
                    }
                    else
                    {
                        this.CurrentDeviceGroupId = string.Empty;
                    }

                    // The collection is cleared first so that a repeated reply for the same
                    // request leaves exactly one entry, the product just assigned.
                    this.PurchaseProducts.Clear();
                    this.PurchaseProducts.Add(PurchaseProduct);
                }
                
                // Runs for every matching reply, even when the model is missing or of another
                // type.
                base.OnModelLoaded(sender, e);
            }
        }

        private void OnPurchaseHistoryIssue(object param)
        {
            if (_isReceiptClicked)
            {
                return;
            }
            // The command parameter is expected to be the view model itself. Any other object, or
            // one without a product, makes the click a no-op and leaves the flag unset.
            PurchaseHistoryViewModel purchaseHistoryViewModel = param as PurchaseHistoryViewModel;
            if (purchaseHistoryViewModel != null && purchaseHistoryViewModel.PurchaseProduct != null)
            {
                this.IsLoading = true;

                _isReceiptClicked = true;

                // The receipt is requested by the product's order and shop IDs, and
                // CallbackReceiptInfo receives the reply.
                AStoreReceiptRequestArgs args = new AStoreReceiptRequestArgs(purchaseHistoryViewModel.PurchaseProduct.OrderID, purchaseHistoryViewModel.PurchaseProduct.ShopID);
                DoJob(AStoreManagerJob.ReceiptInfo, args, CallbackReceiptInfo);
            }
        }

        private void OnAsktheSeller(object param)
        {
            PurchaseProduct purchaseProduct = param as PurchaseProduct;
            if (purchaseProduct != null)
            {
                // The report address is built from the product and order IDs, and its scheme is
                // switched to https before the address is validated.
                string url = string.Format("http://www.appstore.example/mypage/myDownloadsReport.as?productId={0}&orderId={1}", purchaseProduct.ProductID, purchaseProduct.OrderID);
                url = url.Replace("http://", "https://");
                if (AStoreUtil.IsValidUrl(url))
                {
                    try
                    {
                        // Process.Start hands the address to the shell, which opens it in the
                        // default browser; a failure is logged rather than thrown to the UI.
                        Process.Start(url);
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error("[PurchaseHistoryViewModel] An exception has occurred while start process!", e);
                    }
                }
                else
                {
                    AStoreLogger.Error(string.Format("[PurchaseHistoryViewModel] Invalid URL : {0}", url));
                }
            }
        }

        private void OnGotoPurchaseHistoryList(object param)
        {
            Manager.NavigateBack();
        }

        /// <summary>
        /// Only resultCode "0" opens the receipt popup, which gets the whole response and the
        /// current product's shop ID. Other codes are logged, and so are parse errors, including a
        /// null document.
        /// </summary>
        private void CallbackReceiptInfo(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        this.OpenLayerPopup(LayerPopupName.Receipt, new AStoreReceiptArgs(xDoc, this.PurchaseProduct.ShopID));
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[PurchaseHistoryViewModel] An unhandled resultCode for receipt.as - resultCode : {0}", resultCode));
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[PurchaseHistoryViewModel]An exception has occurred while parse response of receiptInfo.as!", e);
            }

            // The loading state and the click guard are reset alike after success, after an
            // unhandled code and after a caught exception.
            this.IsLoading = false;

            _isReceiptClicked = false;
        }
    }
}
