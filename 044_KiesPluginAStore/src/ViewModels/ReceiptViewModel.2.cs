namespace Kies.Plugin.AStore.ViewModels
{
    using Controllers;
    using Controllers.Utils;
    using Kies.MVVM;
    using Models.CommonResource;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Popup view model that shows one purchase receipt, prints it and asks the server to email it.
    /// Only AStoreReceiptArgs carry data; other args leave every field null.
    /// </summary>
    public class ReceiptViewModel : LayerPopupViewModelBase
    {
        #region Command

        private RelayCommand _sendEmailCommand;
        public ICommand PrintRequestCommand
        {
            get
            {
                if (_printRequestCommnad == null)
                    _printRequestCommnad = new RelayCommand(param => OnPrintRequestProcess(param));
                return _printRequestCommnad;
            }
        }
        private RelayCommand _printRequestCommnad;
        public ICommand SendEmailCommand
        {
            get
            {
                if (_sendEmailCommand == null)
                    _sendEmailCommand = new RelayCommand(param => OnSendEmailProcess(param));
                return _sendEmailCommand;
            }
        }

        #endregion Command

        #region Data

        #region Field
        private bool _sendEmailClicked = false;
        private string _orderId;
        private string _shopId;

        private string _sellerName;
        private string _customerEmail;
        private string _orderSeq;
        private string _orderDate;
        private string _orderTotal;
        private string _ordDts;
        private string _productName;
        private string _category;
        private string _sellingPrice;
        private string _discountInfo;
        #endregion Field
        #region Property

        public string SellerName
        {
            get { return _sellerName; }
            set { _sellerName = value; OnPropertyChanged("SellerName"); }
        }
        public string CustomerEmail
        {
            get { return _customerEmail; }
            set { _customerEmail = value; OnPropertyChanged("CustomerEmail"); }
        }
        public string OrderSeq
        {
            get { return _orderSeq; }
            set { _orderSeq = value; OnPropertyChanged("OrderSeq"); }
        }
        public string OrderDate
        {
            get { return _orderDate; }
            set { _orderDate = value; OnPropertyChanged("OrderDate"); }
        }
        public string OrderTotal
        {
            get { return _orderTotal; }
            set { _orderTotal = value; OnPropertyChanged("OrderTotal"); }
        }
        public string OrdDts
        {
            get { return _ordDts; }
            set { _ordDts = value; OnPropertyChanged("OrdDts"); }
        }
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; OnPropertyChanged("ProductName"); }
        }
        public string Category
        {
            get { return _category; }
            set { _category = value; OnPropertyChanged("Category"); }
        }
        public string SellingPrice
        {
            get { return _sellingPrice; }
            set { _sellingPrice = value; OnPropertyChanged("SellingPrice"); }
        }
        public string DiscountInfo
        {
            get { return _discountInfo; }
            set { _discountInfo = value; OnPropertyChanged("DiscountInfo"); }
        }
        #endregion Property

        #endregion Data
        #region Constructor

        public ReceiptViewModel(AStoreManagedArgs args)
        {
            LayerPopupTitle = StringResource.ReceiptHeader;

            AStoreReceiptArgs receiptArgs = args as AStoreReceiptArgs;
            if (receiptArgs != null)
            {
                XDocument xDoc = receiptArgs.ReceiptInfoResponse;
                // A failed parse requests a close but construction still goes on, so the order id
                // below is read even after a close request.
                if (ParseReceiptXml(xDoc) == false)
                {
                    base.Close("close");
                }

                // Kept for the email request, which needs the order id and shop id rather than the
                // displayed fields.
                _orderId = xDoc.Root.GetElementValue("orderSeq");
                _shopId = receiptArgs.ShopId;
            }
        }

        #endregion Constructor

        #region Private Method
        /// <summary>
        /// Returns false only when reading throws. An unknown resultCode is logged and still
        /// returns true, leaving the bound fields unset so the popup shows blanks.
        /// </summary>
        private bool ParseReceiptXml(XDocument xDoc)
        {
            string responseCode = string.Empty;
            try
            {
                responseCode = xDoc.Root.GetElementValue("resultCode");
                switch (responseCode)
                {
                    case "0":
                        CustomerEmail = xDoc.Root.GetElementValue("customerEmail");
                        OrderSeq = xDoc.Root.GetElementValue("orderSeq");
                        OrderDate = xDoc.Root.GetElementValue("orderDate");
                        OrderTotal = xDoc.Root.GetElementValue("orderTotal");

                        // Only the first prodInfo is read. A receipt listing several products
                        // shows just the first, and a missing list or item leaves the product
                        // fields null.
                        XElement prodInfoList = xDoc.Root.Element("prodInfoList");
                        if (prodInfoList != null)
                        {
                            XElement prodInfo = prodInfoList.Element("prodInfo");
                            if (prodInfo != null)
                            {
                                SellerName = prodInfo.GetElementValue("sellerName");
                                OrdDts = prodInfo.GetElementValue("ordDts");
                                ProductName = prodInfo.GetElementValue("productName");
                                Category = prodInfo.GetElementValue("category");
                                SellingPrice = prodInfo.GetElementValue("sellingPrice");
                                DiscountInfo = prodInfo.GetElementValue("discountInfo");
                            }
                        }
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[ReceiptViewModel] An unhandled resultCode for receipt.as - resultCode : {0}", responseCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ReceiptViewModel] An exception has occurred while parse response of receipt.as!", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deep copy made by writing the element to XAML and loading it back. Bindings and event
        /// handlers are not carried into the copy, only the values in effect when it is saved.
        /// </summary>
        public static UIElement CloneElement(UIElement Source)
        {
            if (Source == null)
                return null;

            string xaml = XamlWriter.Save(Source);
            StringReader sr = new StringReader(xaml);
            XmlReader r = XmlReader.Create(sr);
            return (UIElement)XamlReader.Load(r);
        }

        private void OnPrintRequestProcess(object param)
        {
            try
            {
                Grid gReceipt = param as Grid;
                if (gReceipt != null)
                {
                    // The copy is printed, not the on-screen grid, so the Measure and Arrange
                    // below never disturb the live layout.
                    Grid gChild = CloneElement(gReceipt) as Grid;
                    if (gChild != null)
                    {
                        PrintDialog printDlg = new PrintDialog();
                        // Two dialogs exist. Only this one is shown to the user and used to print,
                        // while the capabilities come from the default queue of the other, which
                        // may differ from the printer the user picks.
                        PrintDialog printDlg_check = new PrintDialog();
                        if (printDlg_check.ShowDialog() == true)
                        {
                            System.Printing.PrintCapabilities capabilities = printDlg.PrintQueue.GetPrintCapabilities(printDlg.PrintTicket);

                            // Measured against twice the on-screen size so the copy is not clipped
                            // while it works out its desired size.
                            gChild.Measure(new Size(gReceipt.ActualWidth * 2, gReceipt.ActualHeight * 2));
                            // Placed at the printer's imageable origin so nothing falls in the
                            // unprintable margin. The second point is a corner, not a size, so the
                            // arranged width is ActualWidth minus OriginWidth.
                            gChild.Arrange(new Rect(new System.Windows.Point(capabilities.PageImageableArea.OriginWidth, capabilities.PageImageableArea.OriginHeight),
                                                  new System.Windows.Point(gReceipt.ActualWidth, gReceipt.ActualHeight)));

                            printDlg_check.PrintVisual(gChild, StringResource.CPrintingReceipt);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ReceiptViewModel] An exception has occurred while print receipt!", ex);
                // Any failure, including a printer that cannot be reached, ends in the error popup
                // rather than a crash.
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ReceiptPrintError, null);
            }
        }

        private void OnSendEmailProcess(object param)
        {
            // Guards against repeated clicks. The flag is cleared only in the callback, so a
            // request that never answers blocks further sends for the life of the popup.
            if (_sendEmailClicked == false)
            {
                IsLoading = true;
                _sendEmailClicked = true;
                AStoreReceiptRequestArgs args = new AStoreReceiptRequestArgs(_orderId, _shopId, CallbackReceiptSendEmailInfo);
                Manager.DoManagerJob(AStoreManagerJob.SendEMail, null, args);
            }
        }

        /// <summary>
        /// Clears the guard and the loading state in finally so that every response, bad or failed,
        /// lets the user try again. Only resultCode "0" tells the user anything; other codes are
        /// only logged.
        /// </summary>
        private void CallbackReceiptSendEmailInfo(int requestID, XDocument xDoc)
        {
            string responseCode = string.Empty;
            try
            {
                responseCode = xDoc.Root.GetElementValue("resultCode");
                switch (responseCode)
                {
                    case "0":
                        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ReceiptEmailSend, null);
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[ReceiptViewModel] An unhandled resultCode for receiptEmailSend.as - resultCode : {0}", responseCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ReceiptViewModel] An exception has occurred while parse response of receiptEmailSend.as!", ex);
            }
            finally
            {
                _sendEmailClicked = false;
                IsLoading = false;
            }
        }

        #endregion Private Method

    }
}
