/*
 * Displays, prints and e-mails a purchase receipt built from the XML response carried by
 * AStoreReceiptArgs. The constructor keeps the whole response as text, together with the order
 * number and shop ID needed for the e-mail request. OnApplyTemplate loads that text into the
 * ui_pvdReceipt XmlDataProvider rooted at receiptInfo, so the XAML bindings can read it. Sending
 * an e-mail locks the form and shows a loading animation until the callback reports the result and
 * restores the form.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml;
using System.Xml.Linq;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// Receipt.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Receipt : UserControl
    {
        //For internal use
        private AStoreManager _manager;
        /// <summary>
        /// Set while an e-mail request is outstanding so repeated clicks send only one. The
        /// callback clears it.
        /// </summary>
        private bool _sendEmailClicked;

        /// <summary>
        /// Holds the full receipt XML as a string, not a URI.
        /// </summary>
        private string _receiptUri;
        private string _orderId;
        private string _shopId;

        // Gets and sets the receipt dialog's basic subframe
        public SubFrame KiesSubFrame { get; set; }
        
        // Constructor of Receipt
        public Receipt(AStoreManager manager, AStoreManagedArgs args)
        {
            this.InitializeComponent();
            this._manager = manager;

            // The args must be an AStoreReceiptArgs. Anything else makes the cast null, and the
            // next line throws.
            AStoreReceiptArgs receiptInfoResponse = args as AStoreReceiptArgs;
            XDocument xDoc = receiptInfoResponse.ReceiptInfoResponse;
            _receiptUri = xDoc.ToString();
            // orderSeq must be a direct child of the response root, or the constructor throws.
            _orderId = xDoc.Root.Element("orderSeq").Value;
            _shopId = receiptInfoResponse.ShopId;
        }

        public override void OnApplyTemplate()
        {
            // Each template application builds a fresh XmlDocument from the stored text and
            // replaces the provider's previous document.
            XmlDataProvider dataProvider = FindResource("ui_pvdReceipt") as XmlDataProvider;
            dataProvider.Document = new XmlDocument();
            dataProvider.Document.LoadXml(_receiptUri);
            dataProvider.XPath = "receiptInfo";

            base.OnApplyTemplate();
        }

        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PrintDialog printDlg = new PrintDialog();
                // ShowDialog returns a nullable bool, so only an explicit true from the user leads
                // to printing.
                if (printDlg.ShowDialog() == true)
                {
                    //print visual's width and height default set from controls' actual size
                    printDlg.PrintVisual(this.ui_grdReceipt, CommonResource.StringResource.CPrintingReceipt);
                }
            }
            catch (Exception ex)
            {
                // Print failures are logged with the stack trace and reported through a popup
                // instead of escaping the click handler.
                AStoreLogger.Error("[Receipt] Exception is occured while print receipt!");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.ReceiptPrintError, this);
            }
        }

        private void EmailButton_Click(object sender, RoutedEventArgs e)
        {
            if(!_sendEmailClicked)
            {
                // The loading animation and the disabled root grid stay in place until
                // CallbackReceiptSendEmailInfo restores them.
                this.ui_LoadingAni.Visibility = Visibility.Visible;
                this.ui_grdRoot.IsEnabled = false;
                _sendEmailClicked = true;
                AStoreReceiptRequestArgs args = new AStoreReceiptRequestArgs(_orderId, _shopId, CallbackReceiptSendEmailInfo);
                _manager.DoManagerJob(AStoreManagerJob.SendEMail, null, args);
            }
        }

        private void CallbackReceiptSendEmailInfo(int requestID, XDocument xDoc)
        {
            string result = string.Empty;
            try
            {
                // A missing resultCode element throws here and is reported as a network error, not
                // as a normal error.
                result = xDoc.Root.Element("resultCode").Value;

                switch (result)
                {
                    // Only "0" counts as success. Any other code is logged with its value and
                    // shown as a normal error.
                    case "0":
                        {
                            _manager.MessageBoxPopup(AStoreMessageBoxNormal.ReceiptEmailSend, this);
                            break;
                        }
                    default:
                        AStoreLogger.Error("[Receipt] An unhandled resultCode for receiptEmailSend.as - resultCode : " + result);
                        _manager.MessageBoxPopup(AStoreMessageBoxNormal.NormalError, this);
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[Receipt] Exception is occured while parse response of receiptEmailSend.as!");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
            }

            // These restore steps run after success, after an unexpected code and after an
            // exception, so the form is always usable again.
            this.ui_LoadingAni.Visibility = Visibility.Collapsed;
            this.ui_grdRoot.IsEnabled = true;
            _sendEmailClicked = false;
        }
    }
}
