/*
 * Backs the page where a user reports a problem with one purchased product. The constructor takes
 * the product from the navigation arguments and also wraps it in a one-item collection for
 * binding. The report command parses the form text packed into one string, validates title and
 * content, and sends a create-issue job to the manager. CallbackCreateIssue then shows the result.
 * The _isIssued flag blocks a second submission until the callback or Cancel clears it. Validation
 * messages are shown through ErrorMsg and cleared by a three-second timer.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using CalleVex.UI.Common;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Xml.Linq;
using CalleVex.Widget.AStore.Controllers.Utils;
using System.Windows.Controls;
using static CalleVex.Widget.AStore.Models.CommonResource;


namespace CalleVex.Widget.AStore.ViewModels
{
    public class ReportAnIssueViewModel : PageViewModelBase
    {
        private PurchaseProduct purchaseProduct;
        private ObservableCollection<PurchaseProduct> purchaseProducts;
        private ICommand reportAnIssueReportCommand;
        private ICommand reportAnIssueCancelCommand;
        private ICommand reportAnIssueContentChangeCommand;
        private ICommand qnaLinkCommand;
        private string currentUserID;
        /// <summary>
        /// True from the moment a request is sent until CallbackCreateIssue returns or the user
        /// cancels. While it is true, further report commands are ignored.
        /// </summary>
        private bool _isIssued = false;
        /// <summary>
        /// Clears ErrorMsg three seconds after each restart. Stopping and starting it again
        /// restarts the full countdown.
        /// </summary>
        private DispatcherTimer _timer;

        private string errorMsg;
        public string ErrorMsg
        {
            get
            {
                return errorMsg;
            }
            set
            {
                errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }

        public string CurrentUserID
        {
            get { return currentUserID; }
            set
            {
                currentUserID = value;
                OnPropertyChanged("CurrentUserID");
            }
        }

        public PurchaseProduct PurchaseProduct
        {
            get { return purchaseProduct; }
            set
            {
                purchaseProduct = value;
                OnPropertyChanged("PurchaseProduct");
            }
        }
        public ObservableCollection<PurchaseProduct> PurchaseProducts
        {
            get { return purchaseProducts; }
            set
            {
                purchaseProducts = value;
                OnPropertyChanged("PurchaseProducts");
            }
        }

        public ICommand QnaLinkCommand
        {
            get
            {
                if (qnaLinkCommand == null)
                {
                    qnaLinkCommand = new RelayCommand((param) => OnQnaLinkCommand());
                }
                return qnaLinkCommand;
            }
        }

        public ICommand ReportAnIssueReportCommand
        {
            get
            {
                if (reportAnIssueReportCommand == null)
                {
                    reportAnIssueReportCommand = new RelayCommand((param) => OnReportAnIssueReport(param));
                }
                return reportAnIssueReportCommand;
            }
        }
        public ICommand ReportAnIssueCancelCommand
        {
            get
            {
                if (reportAnIssueCancelCommand == null)
                {
                    reportAnIssueCancelCommand = new RelayCommand((param) => OnReportAnIssueCancel(param));
                }
                return reportAnIssueCancelCommand;
            }
        }
        public ICommand ReportAnIssueContentChangeCommand
        {
            get
            {
                if (reportAnIssueContentChangeCommand == null)
                {
                    reportAnIssueContentChangeCommand = new RelayCommand((param) => OnReportAnIssueContentChaged(param));
                }
                return reportAnIssueContentChangeCommand;
            }
        }

        /// <summary>
        /// PurchaseProduct starts as an empty instance and is replaced by the product from args
        /// when args are given. PurchaseProducts holds just that one product.
        /// </summary>
        public ReportAnIssueViewModel(AskTheSellerArgs args)
        {
            _currentArgument = args;
            CurrentUserID = Manager.CurrentUserID;
            PurchaseProduct = new PurchaseProduct();

            if (args != null)
            {
                PurchaseProduct = args.PurchaseProductData;
            }
            PurchaseProducts = new ObservableCollection<PurchaseProduct>();
            PurchaseProducts.Add(PurchaseProduct);
            _timer = new System.Windows.Threading.DispatcherTimer();
            InitTimer();
        }
        
        /// <summary>
        /// The timer ends up configured but stopped. It only runs after a message is shown and
        /// Start is called.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        /// <summary>
        /// Runs once per shown message. It clears the text and stops, so it does not fire again
        /// until restarted.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            ErrorMsg = string.Empty;
            _timer.Stop();
        }

        private void OnQnaLinkCommand()
        {
            Navigate(PageName.MyQnaList);
        }

        /// <summary>
        /// Expects one string with at least three fields split by the separator character. Field 1
        /// holds the title after its first '=', and field 2 holds the content after the
        /// 19-character marker "ui_tbxIssueContent=". Both values are trimmed.
        /// </summary>
        private void OnReportAnIssueReport(object param )
        {
            // Blocks a second submission while a create-issue request is still pending.
            if (_isIssued) 
                return;
            string parameter = param.ToString();
            if (string.IsNullOrEmpty(parameter)) 
                return;
            
            string[] tempArry = parameter.ToString().Split(new char[] { 'ㆆ' });
           
            // Takes everything after the first '='. For example, "key= Hello " becomes "Hello". If
            // there is no '=', IndexOf returns -1, so the whole field is kept.
            string title = tempArry[1].Substring(tempArry[1].IndexOf('=')+ 1).Trim();
            // The +19 skips exactly the length of the marker string, so the content starts right
            // after its '='.
            string content = tempArry[2].Substring(tempArry[2].IndexOf("ui_tbxIssueContent=")+19).Trim();
            // An empty title or empty content shows a message, and the timer restart makes it
            // disappear after three seconds.
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(content))
            {
                _timer.Stop();
                ErrorMsg = CommonResource.StringResource.EnterYourTitleOrIssue;
                _timer.Start();
                return;
            }
            // Text containing prohibited strings is rejected before anything is sent, and the same
            // timed message is shown.
            if (AStoreFieldValidUtil.IsContainProhibitString(title) || AStoreFieldValidUtil.IsContainProhibitString(content))
            {
                _timer.Stop();
                ErrorMsg = CommonResource.StringResource.CSpecialCharError;
                _timer.Start();
                return;
            }

            // Set before the job is sent, so a repeat command during the request returns at the
            // guard above.
            _isIssued = true;

            // Title and content are adjusted only after validation, so the checks run on the text
            // the user typed.
            title = AStoreUtil.AdjustCommentSpeciaChar(title);
            content = AStoreUtil.AdjustCommentSpeciaChar(content);
            // Sends the order, shop and product IDs with the text. The manager calls
            // CallbackCreateIssue with the response.
            Manager.DoManagerJob(AStoreManagerJob.CreateIssue, this, new AStoreCreateIssueReqeustArgs(
                                    PurchaseProduct.OrderID,
                                    PurchaseProduct.ShopID,
                                    PurchaseProduct.ProductID,
                                    title,
                                    content
                ), CallbackCreateIssue);
        }
        /// <summary>
        /// Clears the pending flag and leaves the page without waiting for any request in progress.
        /// </summary>
        private void OnReportAnIssueCancel(object param)
        {
            _isIssued = false;
            Manager.NavigateBack();
        }
        /// <summary>
        /// The parameter is unboxed as a bool. True shows a content-length message, and the timer
        /// clears it after three seconds.
        /// </summary>
        private void OnReportAnIssueContentChaged(object param)
        {
            if (true == (bool) param)
            {
                ErrorMsg = CommonResource.StringResource.NotInclude2000;
                _timer.Stop();
                _timer.Start();
            }
        }
        /// <summary>
        /// Reads resultCode from the root element. A value of "0" closes the page and shows a
        /// success popup. Any other value is logged and shows a general error.
        /// </summary>
        private void CallbackCreateIssue(int requestID, XDocument xDoc)
        {
            string sRsultType = string.Empty;
            try
            {
                // A missing root or resultCode element throws here, and the catch block below
                // handles that case.
                sRsultType = xDoc.Root.Element("resultCode").Value;

                switch (sRsultType)
                {
                    case "0":
                        {
                            Manager.NavigateBack();
                            Manager.MessageBoxPopup(AStoreMessageBoxNormal.RegisterSuccess);
                            break;
                        }
                    default:
                        {
                            AStoreLogger.Error(
                                string.Format("[ReportAnIssueViewModel] An unhandled resultCode for createIssue.as - resultCode : {0}"
                                , sRsultType)
                                );
                            Manager.MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                            break;
                        }
                }

            }
            catch (Exception)
            {
                // Parsing failures are reported to the user as a network error.
                AStoreLogger.Error("[ReportAnIssueViewModel] Failed to parse response of createIssue.as!");
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // Reached on every path, so the user can submit again after any response.
            _isIssued = false;
        }
    }
}
