/*
 * Popup dialog about a product's OS compatibility. Both OK and Cancel simply raise Closed, and a
 * link handler opens a catalog detail page for the product outside the application.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.UI.Dialogs;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    /// <summary>
    /// CheckingOSView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CheckingOSView : UserControl, IPopupFrame
    {
        #region Fields
        AStoreManager _manager;
        string _productId;
        string _productName;
        #endregion

        #region Constructor
        public CheckingOSView(AStoreManager manager, string productId, string productName)
        {
            InitializeComponent();
            this._manager = manager;
            this._productId = productId;
            this._productName = productName;
        }
        #endregion

        #region Event handler
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        private void OnCompatibleOSViewPopup(object sender, RoutedEventArgs e)
        {
            // The product id and product name fill the query, with the name going into the OS
            // parameter; for example, productId 12 and name X give ...?productId=12&OS=X.
            string _targetUrl = string.Format("http://www.appcatalog.example/topApps/topAppsDetail.as?productId={0}&OS={1}", this._productId, this._productName);
            if (AStoreUtil.IsValidUrl(_targetUrl))
            {
                try
                {
                    // Process.Start with a URL hands it to the shell, which normally opens the
                    // default browser; failures are logged and the dialog stays open.
                    System.Diagnostics.Process.Start(_targetUrl);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[CheckingOSView] An exception has occurred while start process!", ex);
                }
            }
            else
            {
                // A URL rejected by AStoreUtil.IsValidUrl is only logged; the user sees nothing.
                AStoreLogger.Error(string.Format("[CheckingOSView] Invalid URL : {0}", _targetUrl));
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// Closed is raised only when a handler is attached; Close itself does nothing.
        /// </summary>
        private void ClosePopup()
        {
            if (Closed != null)
                Closed();
        }

        public event Close Closed;

        public void Close()
        {
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }
        #endregion
    }
}
