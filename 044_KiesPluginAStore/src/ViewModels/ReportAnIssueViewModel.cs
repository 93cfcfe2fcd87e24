/*
 * Backs a popup for reporting an issue on one purchased product. The constructor takes the product
 * from AskTheSellerArgs and also wraps it as the only item of PurchaseProducts. The report command
 * splits a delimited string parameter into a title and content, and checks that both are non-empty
 * and contain no prohibited strings. A failed check shows ErrorMsg, which a three-second
 * DispatcherTimer later clears. Input that passes goes out as a CreateIssue manager job with the
 * order, shop and product IDs, and _isIssued blocks resubmission until the callback handles the
 * reply.
 */
using Kies.Plugin.AStore.Models;
namespace Kies.Plugin.AStore.ViewModels
{
    using Controllers;
    using Controllers.Utils;
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Linq;
    using Kies.MVVM;
    using System.Windows.Input;
    using System.Windows;
    using static Kies.Plugin.AStore.Models.CommonResource;
    using System.Windows.Threading;

    public class ReportAnIssueViewModel : LayerPopupViewModelBase
    {
        PurchaseProduct purchaseProduct;
        ObservableCollection<PurchaseProduct> purchaseProducts;

        #region Commands

        private ICommand reportAnIssueReportCommand;
        private ICommand reportAnIssueCancelCommand;
        private ICommand reportAnIssueContentChangeCommand;

        private ICommand qnaLinkCommand;
        public ICommand QnaLinkCommand
        {
            get
            {
                if (qnaLinkCommand == null)
                    qnaLinkCommand = new RelayCommand(param => OnQnaLinkCommand());
                return qnaLinkCommand;
            }
        }

        public ICommand ReportAnIssueReportCommand
        {
            get
            {
                if (reportAnIssueReportCommand == null)
                    reportAnIssueReportCommand = new RelayCommand(param => OnReportAnIssueReport(param));
                return reportAnIssueReportCommand;
            }
        }

        public ICommand ReportAnIssueCancelCommand
        {
            get
            {
                if (reportAnIssueCancelCommand == null)
                    reportAnIssueCancelCommand = new RelayCommand(param => OnReportAnIssueCancel(param));
                return reportAnIssueCancelCommand;
            }
        }

        public ICommand ReportAnIssueContentChangeCommand
        {
            get
            {
                if (reportAnIssueContentChangeCommand == null)
                    reportAnIssueContentChangeCommand = new RelayCommand(param => OnReportAnIssueContentChaged(param));
                return reportAnIssueContentChangeCommand;
            }
        }

        #endregion // Commands

        #region Data

        private string _currentEmailId;
        /// <summary>
        /// Set while a CreateIssue request is outstanding so that repeated report clicks are
        /// ignored. The callback or the cancel command clears it.
        /// </summary>
        private bool _isIssued = false;
        /// <summary>
        /// Clears ErrorMsg one interval after an error is shown. Every place that sets an error
        /// restarts it, so each message stays visible for the full three seconds.
        /// </summary>
        private DispatcherTimer _timer;
        private string errorMsg;

        #region Field

        #endregion Field

        #region Property

        public string ErrorMsg
        {
            get { return errorMsg; }
            set
            {
                errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }
        public string CurrentEMailID
        {
            get { return _currentEmailId; }
            set { _currentEmailId = value; OnPropertyChanged("CurrentEMailID"); }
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

        #endregion Property

        #endregion Data


        #region Constructor

        public ReportAnIssueViewModel(AskTheSellerArgs args)
            : base()
        {
            CurrentEMailID = Manager.CurrentEMailID;
            PurchaseProduct = new PurchaseProduct();

            // With null args, the empty PurchaseProduct created above stays selected. Otherwise it
            // is replaced by the product carried in args.
            if (args != null)
            {
                PurchaseProduct = args.PurchaseProductData;
            }

            // The same product instance becomes the only item of PurchaseProducts.
            PurchaseProducts = new ObservableCollection<PurchaseProduct>();
            PurchaseProducts.Add(PurchaseProduct);

            _timer = new DispatcherTimer();
            InitTimer();
        }

        #endregion Constructor

        #region Private Method

        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            // Setting IsEnabled to true starts a DispatcherTimer, so Stop is called right after to
            // leave it idle until an error needs clearing.
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        /// <summary>
        /// Fires once per error: it blanks the message and stops itself instead of ticking every
        /// three seconds.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            ErrorMsg = string.Empty;
            this._timer.Stop();
        }
        #endregion Private Method

        #region Public Method
        #endregion Public Method

        #region Command Method

        private void OnQnaLinkCommand()
        {
            Navigate(PageName.MyQnaList);
        }
        private void OnReportAnIssueReport(object param)
        {
            if (_isIssued == true)
                return;

            // The parameter must hold at least three segments separated by 'ㆆ'. For example
            // "xㆆtitle=Helloㆆui_tbxIssueContent=Broken" gives the title "Hello" from the text
            // after the first '=' in segment 1, and the content "Broken" from the text after the
            // ui_tbxIssueContent= marker in segment 2.
            string reportAnIssueInfo = param.ToString();
            if (string.IsNullOrEmpty(reportAnIssueInfo) == true)
                return;

            string[] anIssue = reportAnIssueInfo.ToString().Split('ㆆ');
            string issueTitle = anIssue[1].Substring(anIssue[1].IndexOf('=') + 1).Trim();
            string issueContent = anIssue[2].Substring(anIssue[2].IndexOf("ui_tbxIssueContent=") + "ui_tbxIssueContent=".Length).Trim();

            if (string.IsNullOrEmpty(issueTitle) == true || string.IsNullOrEmpty(issueContent) == true)
            {
                // Stopping before starting restarts the interval, so a new message does not vanish
                // early because of an older pending tick.
                _timer.Stop();
                ErrorMsg = StringResource.EnterYourTitleOrIssue;
                _timer.Start();
                return;
            }

            // Runs only after both fields are known to be non-empty, so the empty-field message
            // takes precedence over the prohibited-string message.
            if (AStoreFieldValidUtil.IsContainProhibitString(issueTitle) == true || AStoreFieldValidUtil.IsContainProhibitString(issueContent) == true)
            {
                _timer.Stop();
                ErrorMsg = StringResource.CSpecialCharError;
                _timer.Start();
                return;
            }
            // Set before the job is sent, so a second click arriving before the reply returns
            // early at the top.
            _isIssued = true;
            Manager.DoManagerJob(AStoreManagerJob.CreateIssue, this, new AStoreCreateIssueReqeustArgs(PurchaseProduct.OrderID, PurchaseProduct.ShopID, PurchaseProduct.ProductID, issueTitle, issueContent), CallbackCreateIssue);
        }

        private void OnReportAnIssueCancel(object param)
        {
            // Clears the guard as well, so leaving the popup mid-request does not leave reporting
            // blocked.
            _isIssued = false;
            Manager.NavigateBack();
        }
        private void OnReportAnIssueContentChaged(object param)
        {
            // The view passes true when the content reaches its limit. Then the NotInclude2000
            // message is shown, and the stop and start restart the three-second clear.
            if ((bool)param == true)
            {
                ErrorMsg = StringResource.NotInclude2000;
                _timer.Stop();
                _timer.Start();
            }
        }

        #region Callback
        private void CallbackCreateIssue(int requestID, XDocument xDoc)
        {
            string responseCode = string.Empty;
            try
            {
                responseCode = xDoc.Root.GetElementValue("resultCode");
                switch (responseCode)
                {
                    // Closes the report popup first, then shows the registration-success message.
                    case "0":
                        Manager.NavigateBack();
                        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.RegisterSuccess, null);
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[ReportAnIssueViewModel] An unhandled resultCode for createIssue.as - resultCode : {0}", responseCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ReportAnIssueViewModel] An exception has occurred while parse response of createIssue.as!", ex);
            }
            // Sits after the try/catch, which catches every exception, so it runs on success, on
            // an unhandled code and on a parse failure alike, and the user can report again.
            _isIssued = false;
        }
        #endregion

        #endregion Command Method

    }
}
