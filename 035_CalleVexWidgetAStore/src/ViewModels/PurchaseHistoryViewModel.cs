/*
 * Backs a purchase detail page. The matching purchaseHistoryDetail reply is exposed as
 * PurchaseProduct and also added to PurchaseProducts for binding. Three commands read the
 * PurchaseProduct of the view model passed as the command parameter: one requests a receipt, one
 * opens the ask-the-seller page and one navigates back. A receipt request goes out through DoJob,
 * and its XML reply arrives in CallbackReceiptInfo, which shows the receipt popup or an error;
 * _isReceiptClicked covers the time between the request and the reply.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Xml.Linq;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Common;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class PurchaseHistoryViewModel : PageViewModelBase
    {
        #region Fields

        private PurchaseProduct purchaseProduct;
        private ObservableCollection<PurchaseProduct> purchaseProducts;
        /// <summary>
        /// Set when a receipt request is sent and cleared at the end of CallbackReceiptInfo, so
        /// clicks made before the reply arrives are ignored.
        /// </summary>
        private bool _isReceiptClicked = false; 
        
        #endregion

        #region Comstructor(s)

        public PurchaseHistoryViewModel(AStorePurchaseDetailRequestArgs args)
        {
            _currentArgument = args;
            // The collection exists from the start, so bindings and the Add in OnModelLoaded never
            // meet null.
            this.PurchaseProducts = new ObservableCollection<PurchaseProduct>();
        } 

        #endregion

        #region Properties

        public PurchaseProduct PurchaseProduct
        {
            get
            {
                return purchaseProduct;
            }
            set
            {
                this.purchaseProduct = value;
                this.OnPropertyChanged("PurchaseProduct");
            }
        }

        public ObservableCollection<PurchaseProduct> PurchaseProducts
        {
            get
            {
                return purchaseProducts; 
            }
            set
            {
                purchaseProducts = value; 
            }
        }

        #endregion

        #region Commands

        RelayCommand purchaseHistoryIssueCommand;
        public ICommand PurchaseHistoryIssueCommand
        {
            get
            {
                if (purchaseHistoryIssueCommand == null)
                {
                    purchaseHistoryIssueCommand = new RelayCommand(param => this.OnPurchaseHistoryIssue(param));
                }

                return purchaseHistoryIssueCommand;
            }
        }

        RelayCommand asktheSellerCommand;
        public ICommand AsktheSellerCommand
        {
            get
            {
                if (asktheSellerCommand == null)
                {
                    asktheSellerCommand = new RelayCommand(param => this.OnAsktheSeller(param));
                }

                return asktheSellerCommand;
            }
        }

        RelayCommand gotoPurchaseHistoryListCommand;
        public ICommand GotoPurchaseHistoryListCommand
        {
            get
            {
                if (gotoPurchaseHistoryListCommand == null)
                {
                    gotoPurchaseHistoryListCommand = new RelayCommand(param => this.OnGotoPurchaseHistoryList(param));
                }

                return gotoPurchaseHistoryListCommand;
            }
        }

        #endregion

        #region Methods

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // All three checks must hold; a reply for another service, another model type or an
            // older request ID never reaches the base handler.
            if (e.ServiceType == AStoreServiceRequest.purchaseHistoryDetail &&
                e.Model is PurchaseProduct &&
                e.RequestID == this._requestID)
            {
                PurchaseProduct purchaseDetailList = e.Model as PurchaseProduct;
                this.PurchaseProduct = purchaseDetailList;
                
                // Each accepted reply appends to the collection, so it grows by one per matching
                // load instead of being replaced.
                this.PurchaseProducts.Add(this.PurchaseProduct);

                base.OnModelLoaded(sender, e);
            }
            else if (e.ServiceType == AStoreServiceRequest.purchaseHistoryDetail && e.Model == null)
            {
                // A null model for this service still reaches the base handler, whatever its
                // request ID.
                base.OnModelLoaded(sender,e); 
            }
        }

        private void OnPurchaseHistoryIssue(object param)
        {
            // Drops clicks while an earlier receipt request is still waiting for
            // CallbackReceiptInfo.
            if (_isReceiptClicked)
                return;

            // Order and shop IDs come from the parameter's view model; if the parameter has the
            // wrong type or no product, nothing is sent and the flag stays clear.
            PurchaseHistoryViewModel viewModel = param as PurchaseHistoryViewModel;
            if (viewModel != null && viewModel.PurchaseProduct != null)
            {
                _isReceiptClicked = true; 
                CalleVex.Widget.AStore.Controllers.AStoreReceiptRequestArgs controllerArgs = new AStoreReceiptRequestArgs(viewModel.PurchaseProduct.OrderID, viewModel.PurchaseProduct.ShopID);
                this.DoJob(AStoreManagerJob.ReceiptInfo, controllerArgs, CallbackReceiptInfo);
            }
        }

        private void OnAsktheSeller(object param)
        {
            PurchaseHistoryViewModel viewModel = param as PurchaseHistoryViewModel;
            if (viewModel != null && viewModel.PurchaseProduct != null)
            {
                // Passes the whole PurchaseProduct to the ask-the-seller page; any other parameter
                // does nothing.
                this.Navigate(PageName.AskTheSeller, new AskTheSellerArgs(viewModel.PurchaseProduct));
            }
        }

        private void OnGotoPurchaseHistoryList(object param)
        {
            ManagedViewModelBase.Manager.NavigateBack();
        }

        private void CallbackReceiptInfo(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;

            try
            {
                // A missing root or resultCode element throws here and lands in the catch block,
                // which shows a network error.
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    // Only "0" opens the receipt popup, built from the whole reply and this
                    // instance's ShopID; every other code is logged and shown as a general error.
                    case "0":
                        this.Popup(PopupName.Receipt, new AStoreReceiptArgs(xDoc, this.PurchaseProduct.ShopID));
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[PurchaseHistoryViewModel] An unhandled resultCode for receipt.as - resultCode : {0}", resultCode));
                        ManagedViewModelBase.Manager.MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        break;
                }
            }
            catch
            {
                AStoreLogger.Error("[PurchaseHistoryViewModel] Failed to parse response of receiptInfo.as!");
                this.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // Reached after the success, error-code and exception paths alike, so the next receipt
            // click is accepted again.
            this._isReceiptClicked = false; 
        }

        #endregion
    }
}
