/*
 * Hosts a resizable browser popup for the store plugin, plus a COM-visible bridge whose one method
 * lets page script close it. Each constructor calls InitializeComponent, then sizes the window and
 * pushes the session cookie for the server domain over https, and finally hooks the Loaded
 * handler. The two constructors taking a raw code and a domain size the window from that code. The
 * five taking a manager use one fixed size and keep a single callback with its argument.
 * DoAfterNameCheckCallbackProcess later hands the stored argument to whichever callback was kept.
 */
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
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Controls.WebBrowserOveray;
using Kies.UI.Dialogs;


namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// The FullTrust demand makes the runtime check callers of this class for full trust.
    /// ComVisible(true) exposes its public members to COM, which is how script in a hosted page can
    /// reach InvokeMeFromJavascript.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class HtmlInteropClass
    {
        /// <summary>
        /// Kept only to reach ClosePopup on the owning window; it is set once by the constructor
        /// and not reassigned here.
        /// </summary>
        private AStorePopupBrowsing _popUp;

        public HtmlInteropClass(AStorePopupBrowsing popUp)
        {
            _popUp = popUp;
        }

        /// <summary>
        /// Entry point for page script: closes the owning popup, then logs. The log line is written
        /// only after ClosePopup returns, so a throw there skips it.
        /// </summary>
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
        /// <summary>
        /// Supplies the region code, server domain and session cookie to the five manager
        /// constructors; it stays null for the two code-based constructors.
        /// </summary>
        private AStoreManager _manager;   
     
        /// <summary>
        /// Purchase
        /// </summary>
        private Product _product;
        /// <summary>
        /// Argument for the bulk download callback, passed through untouched as object.
        /// </summary>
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
        /// <summary>
        /// Each manager constructor fills exactly one of these five callbacks.
        /// DoAfterNameCheckCallbackProcess tests them in a fixed order, so only the first non-null
        /// one runs.
        /// </summary>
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

        /// <summary>
        /// Region-code constructor: sizes the window from galsaren via SettingLayout and sets no
        /// callback, so DoAfterNameCheckCallbackProcess does nothing for a popup built this way.
        /// </summary>
        public AStorePopupBrowsing(string galsaren, string serverDomain, Cookie sessionCookie)
        {
            InitializeComponent();
            SettingLayout(galsaren, serverDomain, sessionCookie);
            this.Loaded += new RoutedEventHandler(AStorePopupBrowsing_Loaded);
        }

        /// <summary>
        /// Same as the three-argument form, but it also keeps the request id and the success and
        /// cancel callbacks, and sets _isStopDownload to true.
        /// </summary>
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
            // With a null manager neither the size nor the cookie is set, and the window keeps
            // whatever size InitializeComponent gave it.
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
            // The region code is compared as an exact string: 432 gives 694 by 380, 450 gives 477
            // by 412, and anything else, including null, gives 430 by 390.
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
            // The cookie is set only when one was given. Its name and value go to the https URL
            // built by prefixing the scheme to serverDomain, so serverDomain is expected as a bare
            // host.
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
            // All manager-based popups use this one fixed size of 516 by 480, whatever
            // currentGalsaren holds.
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
#region 결과값 check
#endregion
#region Make Purchase Intent - Tstore Billing
#endregion

        /// <summary>
        /// Replays the action that was waiting on the name check. The first non-null callback, in
        /// the order login, purchase, bulk download, add wish, product detail, receives its stored
        /// argument; if none is set, nothing happens.
        /// </summary>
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
