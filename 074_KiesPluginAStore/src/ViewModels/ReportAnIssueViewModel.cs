/*
 * Layer-popup view model for reporting an issue on one purchased product. It exposes the product,
 * the same product wrapped in a one-item collection for list binding, and the user's email id. It
 * checks the title and content text the view sends, then submits a CreateIssue manager job.
 * _isIssued blocks repeat submissions from validation until the callback or cancel resets it.
 * Validation messages go to ErrorMsg, and a three-second DispatcherTimer clears them; each new
 * message stops and restarts the timer so the message gets a full interval.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.StaticModels;
using Kies.Plugin.AStore.Controllers.Utils;

using System.Xml.Linq;
using System.Windows.Threading;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class ReportAnIssueViewModel : LayerPopupViewModelBase
    {
        #region Field
        PurchaseProduct purchaseProduct;
        ICommand reportAnIssueReportCommand;
        ICommand reportAnIssueCancelCommand;
        ICommand reportAnIssueContentChangeCommand;
        ICommand qnaLinkCommand;
        string _currentEmailId;
        ObservableCollection<PurchaseProduct> purchaseProducts;
        /// <summary>
        /// True from a successful validation until CallbackCreateIssue or cancel resets it.
        /// </summary>
        bool _isIssued;

        DispatcherTimer _timer;

        #endregion
        #region Properties
        /// <summary>
        /// Each command is created on first read and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand QnaLinkCommand
        {
            get
            {

                return qnaLinkCommand ?? (qnaLinkCommand = new RelayCommand((param) =>
                {
                    OnQnaLinkCommand();
                }));
            }
        }

        public ICommand ReportAnIssueReportCommand
        {
            get
            {

                return reportAnIssueReportCommand ?? (reportAnIssueReportCommand = new RelayCommand((param) =>
                {
                    OnReportAnIssueReport(param);
                }));
            }
        }
        public ICommand ReportAnIssueCancelCommand
        {
            get
            {

                return reportAnIssueCancelCommand ?? (reportAnIssueCancelCommand = new RelayCommand((param) =>
                {
                    OnReportAnIssueCancel(param);
                }));
            }
        }
        public ICommand ReportAnIssueContentChangeCommand
        {
            get
            {

                return reportAnIssueContentChangeCommand ?? (reportAnIssueContentChangeCommand = new RelayCommand((param) =>
                {
                    OnReportAnIssueContentChaged(param);
                }));
            }
        }
        string errorMsg;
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
        public string CurrentEMailID
        {
            get
            {
                return _currentEmailId;
            }
            set
            {
                _currentEmailId = value;
                OnPropertyChanged("CurrentEMailID");
            }
        }
        public PurchaseProduct PurchaseProduct
        {
            get
            {
                return purchaseProduct;
            }
            set
            {
                purchaseProduct = value;
                OnPropertyChanged("PurchaseProduct");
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
                OnPropertyChanged("PurchaseProducts");
            }
        }
        #endregion
        #region Constructor
        public ReportAnIssueViewModel(AskTheSellerArgs args)
        {
            CurrentEMailID = Manager.CurrentEMailID;
            // Starts as an empty product; when args are given it is replaced by
            // args.PurchaseProductData, which is assigned even if that value is null.
            PurchaseProduct = new PurchaseProduct();
            if (args != null)
            {
                PurchaseProduct = args.PurchaseProductData;
            }

            // Holds exactly one element, the current product.
            PurchaseProducts = new ObservableCollection<PurchaseProduct>();
            PurchaseProducts.Add(PurchaseProduct);

            _timer = new DispatcherTimer();
            InitTimer();
        }
        #endregion
        #region Method


        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            // Enabling starts the timer, and the Stop right after leaves it idle, with its handler
            // and interval set, until a message calls Start.
            _timer.IsEnabled = true;

            _timer.Stop();
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // Clears the message once and stops, so the timer acts as a one-shot.
            ErrorMsg = string.Empty;
            _timer.Stop();
        }

        private void OnQnaLinkCommand()
        {
            Navigate(PageName.MyQnaList);
        }
        void OnReportAnIssueReport(object param)
        {
            if (_isIssued)
            {
                return;
            }
            string parameterString = param.ToString();
            if (string.IsNullOrEmpty(parameterString))
            {
                return;
            }


            // Part 1 holds the title after its first '=', for example "x=Hello" gives "Hello";
            // part 2 holds the content after the "ui_tbxIssueContent=" marker, and 19 is that
            // marker's length, so any '=' inside the content survives.
            string[] arrParamString = parameterString.ToString().Split('ㆆ');// Split any charactor we do not use in text
            string titleTextBoxContents = arrParamString[1].Substring(arrParamString[1].IndexOf('=') + 1).Trim();
            string contentTextBoxContents = arrParamString[2].Substring(arrParamString[2].IndexOf("ui_tbxIssueContent=") + 19).Trim();// Trim is necessary

            // Checked after trimming, so whitespace-only text counts as empty.
            if (string.IsNullOrEmpty(titleTextBoxContents) || string.IsNullOrEmpty(contentTextBoxContents))
            {
                // Stop then Start restarts the three-second countdown, even if an earlier message
                // is still showing.
                _timer.Stop();
                ErrorMsg = StringResource.EnterYourTitleOrIssue;
                _timer.Start();
                return;
            }

            if (AStoreFieldValidUtil.IsContainProhibitString(titleTextBoxContents)
                || AStoreFieldValidUtil.IsContainProhibitString(contentTextBoxContents))
            {
                _timer.Stop();
                ErrorMsg = StringResource.CSpecialCharError;
                _timer.Start();
                return;
            }

            // Set before dispatching, so a second click while the request is pending returns at
            // the top.
            _isIssued = true;
            Manager.DoManagerJob(AStoreManagerJob.CreateIssue, this, new AStoreCreateIssueReqeustArgs(
                                PurchaseProduct.OrderID,
                                PurchaseProduct.ShopID,
                                PurchaseProduct.ProductID,
                                titleTextBoxContents,
                                contentTextBoxContents),
                                CallbackCreateIssue);
		}
        void OnReportAnIssueCancel(object param)
        {
            // Clearing the flag allows a new submit if the popup is opened again.
            _isIssued = false;
            Manager.NavigateBack();
        }
        void OnReportAnIssueContentChaged(object param)
        {
            // The view passes a bool; only true shows the NotInclude2000 message, and false leaves
            // any current message for the timer to clear.
            if ((bool)param)
            {
                ErrorMsg = StringResource.NotInclude2000;
                _timer.Stop();
                _timer.Start();
            }
        }

        void CallbackCreateIssue(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        {
                            // On success, the popup closes by navigating back first, and then the
                            // success message popup opens.
                            Manager.NavigateBack();
                            Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.RegisterSuccess, null);
                            break;
                        }
                    // Any other code is only logged; the popup stays open and the user sees no
                    // message.
                    default:
                        AStoreLogger.Error(
                            string.Format("[ReportAnIssueViewModel] An unhandled resultCode for createIssue.as - resultCode : {0}",
                            resultCode));
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[ReportAnIssueViewModel] An exception has occurred while parse response of createIssue.as!", ex);
            }
            // Reached after success, an unhandled code or an exception, so the user can submit
            // again.
            _isIssued = false;
        }
        #endregion
    }
}
