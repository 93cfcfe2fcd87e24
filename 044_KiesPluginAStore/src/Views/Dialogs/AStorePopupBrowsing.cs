using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Net;
using System.Runtime.InteropServices;
using Kies.UI.Dialogs;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views;
using System.Web;
using Kies.Plugin.AStore.Views.Controls.WebBrowserOveray;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    /// <summary>
    /// AStorePopupBrowsing.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AStorePopupBrowsing : UserControl, IPopupFrame, IPopupFrameClosing
    {
        /// <summary>
        /// The callbacks stay null here, so Closing reports nothing.
        /// </summary>
        public AStorePopupBrowsing(string serverDomain, System.Net.Cookie sessionCookie)
        {
            InitializeComponent();
            if (sessionCookie != null)
            {
                AStorePopupBrowsing.InternetSetCookie("https://" + serverDomain, sessionCookie.Name, sessionCookie.Value);
            }
            this.Loaded += AStorePopupBrowsing_Loaded;
        }

        /// <summary>
        /// Starts with _isStopDownload set to true, so closing the popup reports cancellation for
        /// requestID unless a PURCHASECOMPLETE command clears the flag first.
        /// </summary>
        public AStorePopupBrowsing(string serverDomain, System.Net.Cookie sessionCookie, int requestID, Action<int> successCallback, Action<int> cancelCallback)
        {
            InitializeComponent();
            if (sessionCookie != null)
            {
                AStorePopupBrowsing.InternetSetCookie("http://" + serverDomain, sessionCookie.Name, sessionCookie.Value);
            }
            _itemRequestId = requestID;
            _successCallback = successCallback;
            _cancelCallback = cancelCallback;
            _isStopDownload = true;
            this.Loaded += AStorePopupBrowsing_Loaded;
        }

        /// <summary>
        /// Writes a cookie for the given URL into the WinINet store, which the hosted WebBrowser
        /// uses when it requests pages from that domain.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        private System.Uri _uri;

        public System.Uri UriSource
        {
            get
            {
                return _uri;
            }
            // Before Loaded the browser does not exist yet, so the value is only stored and
            // applied by AStorePopupBrowsing_Loaded; afterwards it navigates at once and shows the
            // loading animation.
            set
            {
                _uri = value;
                if (_webBrowserCtrl != null)
                {
                    _webBrowserCtrl.Source = value;
                    ui_LoadingAni.Visibility = Visibility.Visible;
                }
            }
        }

        private int _itemRequestId;
        private Action<int> _successCallback;
        private Action<int> _cancelCallback;
        private bool _isStopDownload;
        private WebBrowser _webBrowserCtrl;

        public PersonalProfileViewModel MemberProfileVM
        {
            get;
            set;
        }

        public ProfileModifyViewModel ModifyMemberProfileVM
        {
            get;
            set;
        }

        void AStorePopupBrowsing_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The browser is created here rather than in the constructor, and navigation starts
            // only if UriSource was set beforehand.
            var webBrowserOverlay = new WebBrowserOverlay(_webBrowserPlacementTarget);
            _webBrowserCtrl = webBrowserOverlay.WebBrowser;
            _webBrowserCtrl.Navigating += Frame_Navigating;
            if (UriSource != null)
            {
                ui_LoadingAni.Visibility = Visibility.Visible;
                _webBrowserCtrl.Source = UriSource;
            }
        }

        void Frame_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            try
            {
                string strUrl = e.Uri.ToString();
                string[] queryString = null;
                if (strUrl.Contains("https://") || strUrl.Contains("http://"))
                {
                    queryString = strUrl.Split('?');
                    if (queryString.Length < 2)
                    {
                        return;
                    }

                    // Matching is by substring on the part before '?', so the endpoint may sit
                    // under any path; the page still loads after the flag is set.
                    if (queryString[0].Contains("/setEasyBuyInfoByPG.as") || queryString[0].Contains("/setEasyBuyInfoByRBS.as") || queryString[0].Contains("/setEasyBuyInfoByINI.as") || queryString[0].Contains("/registSuccess.as") || queryString[0].Contains("/registFailure.as"))
                    {
                        // For example, a query of status=authorized&x=1 yields AUTHORIZED, which
                        // marks easy-buy as set on whichever profile view models are attached;
                        // FAILED and other values change nothing.
                        switch (GetValueFromParams(queryString[1], "Status"))
                        {
                            case "AUTHORIZED":
                                {
                                    if (MemberProfileVM != null)
                                    {
                                        MemberProfileVM.IsEasyBuySetting = true;
                                    }
                                    if (ModifyMemberProfileVM != null)
                                    {
                                        ModifyMemberProfileVM.IsEasyBuySetting = true;
                                    }
                                    break;
                                }
                            case "FAILED":
                                {

                                    break;
                                }
                            default:
                                {
                                    break;
                                }

                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else if (strUrl.Contains("smas://"))
                {
                    queryString = strUrl.Split('|');
                    switch (GetValueFromParams(queryString[0], "Command"))
                    {
                        case "PURCHASECOMPLETE":
                            {
                                if (_successCallback != null)
                                {
                                    // Clearing the flag keeps Closing from also reporting
                                    // cancellation; the success callback is queued on the
                                    // dispatcher rather than run inside the navigation event.
                                    _isStopDownload = false;
                                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        _successCallback(_itemRequestId);
                                    }));
                                }
                                else
                                {
                                    _isStopDownload = true;
                                }
                                break;
                            }
                        case "CLOSE":
                            {
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    e.Cancel = true;
                    ClosePopup();
                }
                else
                {
                    return;
                }
                
            }
            catch (Exception exception)
            {
                // Any exception while parsing, including one from a null Uri, is logged, then
                // cancels the navigation and closes the popup.
                AStoreLogger.Error(string.Format("[AStorePopupBrowsing] Exception catched : {0}\n{1}", exception.Message, exception.StackTrace));
                e.Cancel = true;
                ClosePopup();
            }
        }

        void Frame_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            if (ui_LoadingAni.Visibility != Visibility.Collapsed)
            {
                ui_LoadingAni.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns the upper-cased value of the first '&amp;'-separated piece that contains key= in
        /// any case, or an empty string if none does. The value is the text between the first and
        /// second '=' of that piece.
        /// </summary>
        private string GetValueFromParams(string strParams, string paramKey)
        {
            string returnValue = string.Empty;
            paramKey += "=";


            string[] arryParams = strParams.Split('&');
            foreach (string param in arryParams)
            {
                if (param.ToUpper().Contains(paramKey.ToUpper()))
                {
                    returnValue = param.Split('=')[1];
                    break;
                }
            }
            return returnValue.ToUpper();
        }

        /// <summary>
        /// Raises Closed for its subscribers; with none attached nothing happens.
        /// </summary>
        internal void ClosePopup()
        {
            Close close = this.Closed;
            if (close != null)
            {
                close();
            }
        }

        public event Close Closed;

        public void Close()
        {
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            SetTitle setTitle = this.TitleChange;
            if (setTitle != null)
            {
                setTitle(title);
            }
        }

        /// <summary>
        /// Never cancels the close. The cancel callback runs at most once, since the flag is
        /// cleared after it, and only when no completed purchase cleared the flag first.
        /// </summary>
        public void Closing(out Boolean Cancel)
        {
            Cancel = false;
            if (_isStopDownload && _cancelCallback != null)
            {
                _cancelCallback(_itemRequestId);
                _isStopDownload = false;
            }
            
            this.Loaded -= AStorePopupBrowsing_Loaded;
        }
    }
}
