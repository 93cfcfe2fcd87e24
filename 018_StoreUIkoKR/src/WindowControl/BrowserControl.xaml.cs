/*
 * Hosts a web page in a popup frame for a cash or payment flow. The constructor wraps the control
 * in a MessageBoxFrame and shows it through WidgetEventAgent. Loaded then labels the close button
 * by type and navigates placeHolder to the URL taken from dataContext. The close button shuts the
 * popup and sends the owner to the member page that matches the type.
 */
#pragma warning disable 1591

namespace StoreUI_ko_KR.WindowControl
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;


    using CalleVex.UI.Controls;
    using CalleVex.UI.Events;

    public partial class BrowserControl : UserControl
    {
        public BrowserControl(object owner, object dataContext) : this(owner, dataContext, true)
        {
        }

        /// <summary>
        /// Defaults to the "cash" type with a 360 by 350 frame and a fixed title.
        /// </summary>
        public BrowserControl(object owner, object dataContext, bool isRefresh)
            : this(owner, dataContext, "충전 하기", 360, 350, "cash", isRefresh)
        {
        }

        private string _hostingURL = string.Empty;
        private object _owner = null;
        private string _browserType = string.Empty;
        private bool _isRefresh = false;

        public SubFrame PopupSubFrame = null;

        public bool DialogResult = false;

        public BrowserControl(object owner, object dataContext, string title, double width, double height, string type, bool isRefresh)
        {
            InitializeComponent();
            _browserType = type;
            _owner = owner;
            // The URL is whatever ToString returns on dataContext, so a null dataContext throws
            // here.
            _hostingURL = dataContext.ToString();
            _isRefresh = isRefresh;

            this.Loaded += new RoutedEventHandler(BrowserControl_Loaded);
            this.Unloaded += new RoutedEventHandler(BrowserControl_UnLoaded);

            PopupSubFrame = new MessageBoxFrame(this, title);
            PopupSubFrame.TopMost = true;
            PopupSubFrame.Width = width;
            PopupSubFrame.Height = height;
            // The popup is shown while still inside the constructor, before Loaded runs.
            WidgetEventAgent.PopupSubFrame(owner, PopupSubFrame, true);
        }

        private void BrowserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Uri uriCheck = null;
            try
            {
                switch(_browserType)
                {
                    case "payment":
                        btnClose.Width = 135;
                        btnClose.Content ="이용권 내역 확인";
                        break;
                    case "cash":
                        btnClose.Width = 120;
                        btnClose.Content = "나의 통장 확인";
                        break;
                }

                // Uri(string) throws UriFormatException for a relative or malformed string. The
                // catch only rethrows it, so the exception leaves the Loaded handler.
                uriCheck = new Uri(_hostingURL); 
                placeHolder.Source = uriCheck;   
            }
            catch
            {
                throw;
            }            
            finally
            {
                if (uriCheck != null) uriCheck = null;
            }
        }

        private void BrowserControl_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Clearing Content drops the loaded page. Loaded is then detached, so if this same
            // instance is loaded again it will not navigate.
            placeHolder.Content = null;
            this.Loaded -= new RoutedEventHandler(BrowserControl_Loaded);
            this.Unloaded -= new RoutedEventHandler(BrowserControl_UnLoaded);
        }

        private void btnClosed_Click(object sender, RoutedEventArgs e)
        {
            string returnUrl = string.Empty;

            // Stops any pending load before closing, then sets DialogResult to true whether or not
            // an owner exists.
            placeHolder.StopLoading();
            PopupSubFrame.Close();
            this.DialogResult = true;

            if (_owner != null)
            {
                // For a type other than "cash" or "payment", returnUrl keeps its initial value.
                // isRefresh is passed on as "Y" or "N".
                GetPageUrl(_browserType, ref returnUrl);
                Common.Utils.GoToPageItem(_owner, returnUrl, Common.GoPageType.SecurePage, this._isRefresh ? "Y" : "N");
            }
        }

        /// <summary>
        /// Builds the return page from the shared XAML domain plus a page path taken from
        /// resources, chosen by type.
        /// </summary>
        private void GetPageUrl(string type, ref string returnUrl)
        {
            switch (type)
            {
                case "cash":
                    returnUrl = Common.StoreUITemplate.XAML_DOMAIN + StoreUI_ko_KR.Properties.Resources.PAGE_MEMBER_CASHPOINT;
                    break;
                case "payment":
                    returnUrl = Common.StoreUITemplate.XAML_DOMAIN + StoreUI_ko_KR.Properties.Resources.PAGE_MEMBER_MYPURCHASE;
                    break;
            }
        }
    }
}
#pragma warning restore 1591
