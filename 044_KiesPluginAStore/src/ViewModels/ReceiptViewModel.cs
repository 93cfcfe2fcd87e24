/*
 * Shows an order receipt in a layer popup, built from a receipt XML response passed in through
 * AStoreReceiptArgs. The constructor parses the response into bindable string properties and maps
 * the product business type to a display string. If parsing throws, the popup closes itself. One
 * command prints a XAML copy of the receipt grid through a print dialog. The other asks the
 * service to e-mail the receipt for the stored order and shop ids, and that request and its
 * callback share _sendEmailClicked and IsLoading so only one request is in flight at a time.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;


using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;

using Kies.MVVM;
namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class ReceiptViewModel : LayerPopupViewModelBase
    {
        /// <summary>
        /// Order id sent in the e-mail request; it is read from the root orderSeq element once
        /// parsing has succeeded, and stays empty otherwise.
        /// </summary>
        private string _orderId = string.Empty;
        /// <summary>
        /// Shop id from the receipt arguments, sent together with the order id when the receipt is
        /// e-mailed.
        /// </summary>
        private string _shopId = string.Empty;

        private string _sellerName = string.Empty;
        private string _customerEmail = string.Empty;
        private string _customerName = string.Empty;
        private string _orderSeq = string.Empty;
        private string _orderDate = string.Empty;
        private string _orderTotal = string.Empty;
        private string _ordDts = string.Empty;
        private string _productName = string.Empty;
        private string _category = string.Empty;
        private string _sellingPrice = string.Empty;
        private string _normalPrice = string.Empty;
        private string _discountInfo = string.Empty;
        private string _contentImgUrl = string.Empty;
        private string _bizType = string.Empty;

        /// <summary>
        /// Set when an e-mail request starts and cleared by its callback; while it is set, further
        /// send clicks are ignored.
        /// </summary>
        private bool _sendEmailClicked = false;

        private RelayCommand _sendEmailCommand = null;
        private RelayCommand _printRequestCommnad = null;

        /// <summary>
        /// Created on first read and reused, so every binding gets the same command instance; the
        /// print process expects the receipt Grid as the command parameter.
        /// </summary>
        public ICommand PrintRequestCommand
        {
            get
            {
                if (_printRequestCommnad == null)
                {
                    _printRequestCommnad = new RelayCommand((param) =>
                    {
                        this.OnPrintRequestProcess(param);
                    });
                }

                return _printRequestCommnad;
            }
        }

        /// <summary>
        /// Created lazily like the print command; the send process does not use the command
        /// parameter.
        /// </summary>
        public ICommand SendEmailCommand
        {
            get
            {
                if (_sendEmailCommand == null) 
                    {
                        _sendEmailCommand = new RelayCommand((param) =>
                        { 
                            this.OnSendEmailProcess(param);
                        });
                    }

                    return _sendEmailCommand;
                }
        }
       
        /// <summary>
        /// The receipt fields below hold the XML text exactly as read, with no formatting; each
        /// setter raises change notification so the view refreshes as parsing fills them in.
        /// </summary>
        public string SellerName
        {
            get { return _sellerName; }
            set { _sellerName = value; this.OnPropertyChanged("SellerName"); }
        }

        public string CustomerEmail
        {
            get { return _customerEmail; }
            set { _customerEmail = value; this.OnPropertyChanged("CustomerEmail"); }
        }

        public string CustomerName
        {
            get { return _customerName; }
            set { _customerName = value; this.OnPropertyChanged("CustomerName"); }
        }

        public string OrderSeq
        {
            get { return _orderSeq; }
            set { _orderSeq = value; this.OnPropertyChanged("OrderSeq"); }
        }

        public string OrderDate
        {
            get { return _orderDate; }
            set { _orderDate = value; this.OnPropertyChanged("OrderDate"); }
        }

        public string OrderTotal
        {
            get { return _orderTotal; }
            set { _orderTotal = value; this.OnPropertyChanged("OrderTotal"); }
        }

        public string OrdDts
        {
            get { return _ordDts; }
            set { _ordDts = value; this.OnPropertyChanged("OrdDts"); }
        }

        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; this.OnPropertyChanged("ProductName"); }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; this.OnPropertyChanged("Category"); }
        }

        public string SellingPrice
        {
            get { return _sellingPrice; }
            set { _sellingPrice = value; this.OnPropertyChanged("SellingPrice"); }
        }

        public string NormalPrice
        {
            get { return _normalPrice; }
            set { _normalPrice = value; this.OnPropertyChanged("NormalPrice"); }
        }

        public string DiscountInfo
        {
            get { return _discountInfo; }
            set { _discountInfo = value; this.OnPropertyChanged("DiscountInfo"); }
        }

        public string ContentImgUrl
        {
            get { return _contentImgUrl; }
            set { _contentImgUrl = value; this.OnPropertyChanged("ContentImgUrl"); }
        }

        /// <summary>
        /// Holds a display string chosen from the business type in the constructor, not the raw
        /// type value.
        /// </summary>
        public string BizType
        {
            get { return _bizType; } set { _bizType = value; this.OnPropertyChanged("BizType"); }
        }

        /// <summary>
        /// Arguments of any type other than AStoreReceiptArgs leave every field empty and the popup
        /// open with only its title.
        /// </summary>
        public ReceiptViewModel(AStoreManagedArgs args)
        {
            this.LayerPopupTitle = StringResource.ReceiptHeader;

            AStoreReceiptArgs argument = args as AStoreReceiptArgs;
            if (argument != null)
            {
                XDocument xDoc = argument.ReceiptInfoResponse;

                // ParseReceiptXml returns false only when parsing throws. A non-zero resultCode is
                // logged and still counts as success, so the popup stays open with empty fields.
                if (!this.ParseReceiptXml(xDoc))
                {
                    // Close does not end the constructor, so return here and leave the order id
                    // and business type unread.
                    base.Close("close");
                    return;
                }

                // Read from the same orderSeq element as OrderSeq, but kept in its own field for
                // the e-mail request.
                this._orderId = AStoreXmlUtil.GetElementValue(xDoc.Root, "orderSeq");
                this._shopId = argument.ShopId;

                this.ContentImgUrl = argument.ContentImgUrl;
                // Business types not listed below leave BizType as the empty string.
                switch (argument.BizType)
                {
                    case AStoreProductBizType.FREE:
                        this.BizType = StringResource.FreeStr;
                        break;
                    case AStoreProductBizType.PAID:
                        this.BizType = StringResource.PaidStr;
                        break;
                    case AStoreProductBizType.RENT:
                        this.BizType = StringResource.AQuavilorApps364;
                        break;
                    case AStoreProductBizType.TRY:
                        this.BizType = StringResource.AQuavilorApps363;
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the receiptEmailSend response. Only resultCode "0" shows the user a sent
        /// message; any other code, or an exception while reading the response, is only logged.
        /// </summary>
        private void CallbackReceiptSendEmailInfo(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
						OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.CReceiptSentEmail));
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[ReceiptViewModel] An unhandled resultCode for receiptEmailSend.as - resultCode : {0}", resultCode));
                        break;
                }
            }
            catch(Exception e)
            {
                AStoreLogger.Error("[ReceiptViewModel] An exception has occurred while parse response of receiptEmailSend.as!", e);
            }

            // Runs after every outcome, which re-enables the send command and hides the loading
            // indicator.
            this._sendEmailClicked = false;
            this.IsLoading = false;
        }

        /// <summary>
        /// Prints a copy of the receipt Grid rather than the shown one, so measuring and arranging
        /// it for the page does not move the on-screen control. A parameter that is not a Grid, or
        /// a failed clone, does nothing. Any exception is logged and shown as an error popup.
        /// </summary>
        private void OnPrintRequestProcess(object param)
        {
            try
            {
                var element = param as Grid;
                if (element != null)
                {
                    var uiElement = CloneElement(element) as Grid;

                    if (uiElement != null)
                    {
                        var printCAP = new PrintDialog();
                        PrintDialog pd = new PrintDialog();

                        // ShowDialog returns a nullable bool. Only an explicit true (the user
                        // confirmed) prints; cancelling or closing the dialog does nothing.
                        if (pd.ShowDialog() == true)
                        {
                            // 프린트 속성 보유 
                            var printCAPCaps = printCAP.PrintQueue.GetPrintCapabilities(printCAP.PrintTicket);

                            // 프린트 사이즈, element의 50%, 한장으로 출력되게 만든다.  
                            uiElement.Measure(new Size(element.ActualWidth * 2, element.ActualHeight * 2));
                            // The rectangle starts at the imageable-area origin and has the on-screen
                            // size. With origin (48, 48) and a 600 x 800 grid, the receipt is laid
                            // out in 600 x 800, starting at the printable margin.
                            uiElement.Arrange(new Rect(new Point(printCAPCaps.PageImageableArea.OriginWidth, printCAPCaps.PageImageableArea.OriginHeight), new Size(element.ActualWidth, element.ActualHeight)));
                            // The string passed here becomes the print job's description in the
                            // print queue.
                            pd.PrintVisual(uiElement as Visual, StringResource.CPrintingReceipt);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ReceiptViewModel] An exception has occurred while print receipt!", ex);
				OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps116));
            }
        }

        /// <summary>
        /// Starts a single e-mail request for the receipt using the stored order and shop ids.
        /// RequestJob routes the response to CallbackReceiptSendEmailInfo, and clicks are ignored
        /// until that callback clears the flag.
        /// </summary>
        private void OnSendEmailProcess(object param)
        {
            if (!this._sendEmailClicked)
            {
                this.IsLoading = true;

                this._sendEmailClicked = true;
                var arg = new AStoreReceiptRequestArgs(this._orderId, this._shopId);
                this.RequestJob(AStoreServiceRequest.receiptEmailSend, new Action<int, XDocument, object>(this.CallbackReceiptSendEmailInfo), arg);
            }
        }

        /// <summary>
        /// Copies the receipt fields from the response into the bound properties. Customer and
        /// order fields come from the root. Seller and product fields come from the first prodInfo
        /// inside prodInfoList, and if either element is missing those fields keep their current
        /// values.
        /// </summary>
        private bool ParseReceiptXml(XDocument xDoc)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        this.CustomerEmail = AStoreXmlUtil.GetElementValue(xDoc.Root, "customerEmail");
                        this.CustomerName = AStoreXmlUtil.GetElementValue(xDoc.Root, "customerName");
                        this.OrderSeq = AStoreXmlUtil.GetElementValue(xDoc.Root, "orderSeq");
                        this.OrderDate = AStoreXmlUtil.GetElementValue(xDoc.Root, "orderDate");
                        this.OrderTotal = AStoreXmlUtil.GetElementValue(xDoc.Root, "orderTotal");

                        var prodInfoList = xDoc.Root.Element("prodInfoList");

                        if (prodInfoList != null)
                        {
                            var element = prodInfoList.Element("prodInfo");

                            if (element != null)
                            {
                                this.SellerName = AStoreXmlUtil.GetElementValue(element, "sellerName");
                                this.OrdDts = AStoreXmlUtil.GetElementValue(element, "ordDts");
                                this.ProductName = AStoreXmlUtil.GetElementValue(element, "productName");
                                this.Category = AStoreXmlUtil.GetElementValue(element, "category");
                                this.SellingPrice = AStoreXmlUtil.GetElementValue(element, "sellingPrice");
                                this.NormalPrice = AStoreXmlUtil.GetElementValue(element, "normalPrice");
                                this.DiscountInfo = AStoreXmlUtil.GetElementValue(element, "discountInfo");
                            }
                        }

                        break;
                    default:
                        AStoreLogger.Error(string.Format("[ReceiptViewModel] An unhandled resultCode for receipt.as - resultCode : {0}", resultCode));
                        break;
                }
            }            
            catch(Exception e)
            {
                // Fields set before the exception keep their values; the false result makes the
                // constructor close the popup.
                AStoreLogger.Error("[ReceiptViewModel] An exception has occurred while parse response of receipt.as!", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clone UIelement
        /// </summary>
        private UIElement CloneElement(UIElement Source)
        {
            // Copies the element by saving it to XAML and loading that text back, which gives a
            // new element tree not attached to any parent. Returns null for a null source, or when
            // the loaded root is not a UIElement.
            UIElement Result = null;

            if (Source != null)
            {
                string xaml = XamlWriter.Save(Source);
                StringReader StringReader = new StringReader(xaml);
                XmlReader XmlReader = XmlReader.Create(StringReader);
                Result = XamlReader.Load(XmlReader) as UIElement;
            }

            return Result;
        }
    }
}
