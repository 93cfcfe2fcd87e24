using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Controls.WebBrowserOveray;
using Kies.UI.Dialogs;


namespace Kies.Plugin.AStore.Views.Dialogs
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class HtmlInteropClass
    {
        private AStorePopupBrowsing _popUp;

        public HtmlInteropClass(AStorePopupBrowsing popUp)
        {
            _popUp = popUp;
        }

        public void InvokeMeFromJavascript()
        {
            _popUp.ClosePopup();
            AStoreLogger.Information(string.Format("[AStorePopupBrowsing] javascript Invoke - Close PopUp success!"));
        }
    }
    /// <summary>
    /// AStorePopupBrowsing.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AStorePopupBrowsing
    {

#region Global Variables
        private AStoreManager _manager;   
     
        /// <summary>
        /// Purchase
        /// </summary>
        private Product _product;
        private object _bulkProductList; 

        /// <summary>
        /// Login
        /// </summary>
        private UserLoginRequestArgs _arg;

        /// <summary>
        /// Wish, ProductDetail
        /// </summary>
        private AStoreAddWishListRequestArgs _addWishArg;
        private AStoreProductDetailRequestArgs _argGoProductDetailArg;


        /// <summary>
        /// Callback Action
        /// </summary>
        private Action<UserLoginRequestArgs> _callbackLogin;
        private Action<AStoreAddWishListRequestArgs> _callAddWishLogin;
        private Action<AStoreProductDetailRequestArgs> _callGoProductDetail;
        private Action<Product> _callbackPurchase;
        private Action<object> _callbackBulkDownload; 

#endregion
#region IPopupFrame members
#endregion
        public PurchasePaymentViewModel PurchasePaymentVM { get; set; }
        public PurchasePaymentKrViewModel PurchaesPaymentKrVM { get; set; }

        #region Constructor

        public AStorePopupBrowsing(string galsaren, string serverDomain, Cookie sessionCookie)
        {
            InitializeComponent();
            SettingLayout(galsaren, serverDomain, sessionCookie);
            this.Loaded += new RoutedEventHandler(AStorePopupBrowsing_Loaded);
        }

        public AStorePopupBrowsing(string galsaren, string serverDomain, System.Net.Cookie sessionCookie, int requestID, Action<int> successCallback, Action<int> cancelCallback)
        {
            InitializeComponent();
            SettingLayout(galsaren, serverDomain, sessionCookie);
            _itemRequestId = requestID;
            _successCallback = successCallback;
            _cancelCallback = cancelCallback;
            _isStopDownload = true;
            this.Loaded += new RoutedEventHandler(AStorePopupBrowsing_Loaded);
        }

        /// <summary>
        /// make PopUp browzer for login
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="callback"></param>
        /// <param name="arg"></param>
        public AStorePopupBrowsing(AStoreManager manager, Action<UserLoginRequestArgs> callback, UserLoginRequestArgs arg)
        {
            InitializeComponent();
            _manager = manager;                   
            _callbackLogin = callback;
            _arg = arg;         
            if (_manager != null)
            {
                SettingNameAuthLayout(_manager.CurrentGALSAREN, _manager.WebDataEngine.CurrentServerDomain, _manager.WebDataEngine.SessionCookie);
            }
            this.Loaded += new RoutedEventHandler(AStorePopupBrowsing_Loaded);
        }

        /// <summary>
        /// make PopUp browzer for purchase
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="callback"></param>
        /// <param name="arg"></param>
        public AStorePopupBrowsing(AStoreManager manager, Action<Product> callback, Product arg)
        {
            InitializeComponent();
            _manager = manager;
            _callbackPurchase = callback;
            _product = arg;
            if (_manager != null)
            {
                SettingNameAuthLayout(_manager.CurrentGALSAREN, _manager.WebDataEngine.CurrentServerDomain, _manager.WebDataEngine.SessionCookie);
            }
            this.Loaded += new RoutedEventHandler(AStorePopupBrowsing_Loaded); 
        }

        /// <summary>
        /// make PopUp browzer for purchase
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="callback"></param>
        /// <param name="arg"></param>
        public AStorePopupBrowsing(AStoreManager manager, Action<object> callback, object arg)
        {
            InitializeComponent();
            _manager = manager;
            _callbackBulkDownload = callback;
            _bulkProductList = arg;
            if (_manager != null)
            {
                SettingNameAuthLayout(_manager.CurrentGALSAREN, _manager.WebDataEngine.CurrentServerDomain, _manager.WebDataEngine.SessionCookie);
            }
            this.Loaded += new RoutedEventHandler(AStorePopupBrowsing_Loaded);
        }

        /// <summary>
        /// make PopUp browzer for Add Wish
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="callback"></param>
        /// <param name="arg"></param>
        public AStorePopupBrowsing(AStoreManager manager, Action<AStoreAddWishListRequestArgs> callback, AStoreAddWishListRequestArgs arg, bool flag)
        {
            InitializeComponent();
            _manager = manager;
            _callAddWishLogin = callback;
            _addWishArg = arg;
            if (_manager != null)
            {
                SettingNameAuthLayout(_manager.CurrentGALSAREN, _manager.WebDataEngine.CurrentServerDomain, _manager.WebDataEngine.SessionCookie);
            }
            this.Loaded += new RoutedEventHandler(AStorePopupBrowsing_Loaded);
        }

        /// <summary>
        /// make PopUp browzer for product detail
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="callback"></param>
        /// <param name="arg"></param>
        public AStorePopupBrowsing(AStoreManager manager, Action<AStoreProductDetailRequestArgs> callback, AStoreProductDetailRequestArgs arg)
        {
            InitializeComponent();
            _manager = manager;
            _callGoProductDetail = callback;
            _argGoProductDetailArg = arg;

            if (_manager != null)
            {
                SettingNameAuthLayout(_manager.CurrentGALSAREN, _manager.WebDataEngine.CurrentServerDomain, _manager.WebDataEngine.SessionCookie);
            }
            this.Loaded += new RoutedEventHandler(AStorePopupBrowsing_Loaded);
        }

        /// <summary>
        /// setting Layout
        /// </summary>
        /// <param name="currentGalsaren">CurrentGalsaren</param>
        /// <param name="serverDomain">Domain</param>
        /// <param name="sessionCookie">Cookie</param>
        private void SettingLayout(string currentGalsaren, string serverDomain, System.Net.Cookie sessionCookie)
        {
            #region set browser size
            if (currentGalsaren == "432")
            {
                this.Width = 694d;
                this.Height = 380d;
            }
            else if (currentGalsaren == "450")
            {
                this.Width = 477d;
                this.Height = 412d;
            }
            else
            {
                this.Width = 430d;
                this.Height = 390d;
            }
            #endregion

            #region set cookie
            if (sessionCookie != null)
            {
                InternetSetCookie(string.Format("https://{0}", serverDomain), sessionCookie.Name, sessionCookie.Value);
            }
            #endregion
        }

        /// <summary>
        /// setting Layout
        /// </summary>
        /// <param name="currentGalsaren">CurrentGalsaren</param>
        /// <param name="serverDomain">Domain</param>
        /// <param name="sessionCookie">Cookie</param>
        private void SettingNameAuthLayout(string currentGalsaren, string serverDomain, Cookie sessionCookie)
        {
            #region set browser size
            this.Width = 516d;
            this.Height = 480d;
            #endregion

            #region set cookie
            if (sessionCookie != null)
            {
                InternetSetCookie(string.Format("https://{0}", serverDomain), sessionCookie.Name, sessionCookie.Value);
            }
            #endregion
        }

        #endregion

        #region Event Handlatr
        /// <summary>
        /// Frame setting after loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AStorePopupBrowsing_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WebBrowserOverlay overlay = new WebBrowserOverlay(_webBrowserPlacementTarget);
                _webBrowserCtrl = overlay.WebBrowser;

                _webBrowserCtrl.Navigating += new NavigatingCancelEventHandler(Frame_Navigating);

                if (AStoreStatic.AStoreManagerRef.CurrentGALSAREN == "450")
                {
                    _webBrowserCtrl.LoadCompleted += new LoadCompletedEventHandler(_webBrowserCtrl_LoadCompleted);
                }
                if (UriSource != null)
                {
                    _webBrowserCtrl.Source = UriSource;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStorePopupBrowsing] Error was Occured at AStorePopupBrowsing_Loaded \n", ex);
            }
        }

        /// <summary>
        /// 결과 데이터의 Url path 체크하여 처리.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            try
            {
                string originControlUrl = e.Uri.ToString();
                string[] aftFilteringUrl = null;

                #region 결과값 check
                if (originControlUrl.Contains("https://") || originControlUrl.Contains("http://"))
                {
                    aftFilteringUrl = originControlUrl.Split(new char[] { '?' });

                    // cancelInicisPayment.as (자물쇠 이미지가 보이는 창의 닫기 버튼을 눌러 닫았을 때..)
                    if (aftFilteringUrl.Length < 2)
                    {
                        if (aftFilteringUrl.Length == 1 && aftFilteringUrl[0].Contains("cancelInicisPayment.as"))
                        {
                            AStoreLogger.Information("[AStorePopupBrowsing] Inicis credit card billing has been canceled!");
                            PurchaesPaymentKrVM.CancelInicisPurchaseProcess();
                            ClosePopup();
                        }
                        return;
                    }

                    // 자동 결재 수단 등록 쿼리 분석.
                    if (aftFilteringUrl[0].Contains("/setEasyBuyInfoByPG.as") || aftFilteringUrl[0].Contains("/setEasyBuyInfoByRBS.as") || aftFilteringUrl[0].Contains("/setEasyBuyInfoByINI.as") ||
                        aftFilteringUrl[0].Contains("/registSuccess.as") || aftFilteringUrl[0].Contains("/registFailure.as"))
                    {
                        string resultCode;
                        if ((resultCode = GetValueFromParams(aftFilteringUrl[1], "Status")) != null)
                        {
                            switch (resultCode)
                            {
                                case "FAILED":
                                case "FAIL":
                                    break;

                                case "AUTHORIZED":
                                    if (MemberProfileVM != null)
                                    {
                                        MemberProfileVM.RefreshPersonalProfileForEasyBuySetting();
                                        break;
                                    }

                                    if (PurchasePaymentVM != null)
                                    {
                                        Settings.Default.IsPgFlag = true;
                                        PurchasePaymentVM.RefreshPurchasePaymentForEasyBuySetting();
                                    }

                                    break;
                            }
                        }
                    }
                    // Naming Authentication Response Data Parsing.
                    if (aftFilteringUrl[0].Contains(@"resultNice.as"))
                    {
                        AStoreLogger.Information(string.Format("[AStorePopupBrowsing] Name Authentication Response Data Parsing"));

                        string age = string.Empty;
                        string resultCode = string.Empty;

                        age = GetValueFromParams(aftFilteringUrl[1], "age");
                        resultCode = GetValueFromParams(aftFilteringUrl[1], "resultCode");
                        switch (resultCode)
                        {
                            case "0":
                                AStoreLogger.Information(string.Format("[AStorePopupBrowsing] Name Authentication has been success!"));
                                int realAge = int.Parse(age);
                                if (realAge < StoreCommon.AgeLimit)
                                {
                                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                                    {
                                        KiesMessageBox.Show(string.Format(StringResource.AQuavilorApps209, StoreCommon.AgeLimit), "Critical Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    }));
                                    return;
                                }
                                if (_callbackPurchase != null || _callbackBulkDownload != null || _callAddWishLogin != null || _callGoProductDetail != null)
                                {
                                    AStoreLogger.Information(string.Format("[AStorePopupBrowsing] Name Authentication has been success! -  Purchase "));
                                    if (_manager != null)
                                    {
                                        _manager.UserNameAuthYn = true;
                                        _manager.UserRealAge = realAge;
                                    }
                                }
                                else if (_callbackLogin != null)
                                {
                                    AStoreLogger.Information(string.Format("[AStorePopupBrowsing] Name Authentication has been success! - SignIn "));
                                    _arg.NameAuthYn = true;
                                    _arg.RealAge = realAge;
                                }
                                DoAfterNameCheckCallbackProcess();
                                break;
                        
                            default:
                                AStoreLogger.Information(string.Format("[AStorePopupBrowsing] NICE Name Authentication has been failed! ErrorCode = {0}", resultCode));
                                break;
                        }
                    }
                }
                #endregion
                #region Make Purchase Intent - Tstore Billing
                else if (originControlUrl.Contains("smas://"))
                {
                    aftFilteringUrl = originControlUrl.Split(new char[] { '|' });
                    
                    string cmd;

                    if ((cmd = GetValueFromParams(aftFilteringUrl[0], "Command")) != null)
                    {
                        switch (cmd)
                        {
                            // Purchase Complete
                            case "PURCHASECOMPLETE":
                                if (_successCallback != null)
                                {
                                    _isStopDownload = false;
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { _successCallback(_itemRequestId); }));
                                }
                                else
                                {
                                    _isStopDownload = true;
                                }                                
                                break;
                            // Close TStore popFrame
                            default:
                            case "CLOSE":
                                break;
                        }
                    }
                    e.Cancel = true;
                    ClosePopup();
                }
#endregion
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[AStorePopupBrowsing] An exception has been occurred!! : {0}\n{1}", ex.Message, ex.StackTrace));
                e.Cancel = true;
                ClosePopup();
            }
        }

        private void DoAfterNameCheckCallbackProcess()
        {
            if (_callbackLogin != null)
            {
                _callbackLogin(_arg);
            }
            else if (_callbackPurchase != null)
            {
                _callbackPurchase(_product);
            }
            else if (_callbackBulkDownload != null)
            {
                _callbackBulkDownload(_bulkProductList);
            }
            else if (_callAddWishLogin != null)
            {
                _callAddWishLogin(_addWishArg);
            }
            else if (_callGoProductDetail != null)
            {
                _callGoProductDetail(_argGoProductDetailArg);
            }

        }

#endregion
#region Private Method
#endregion
#region Cookie setting

        #endregion
    }
}
