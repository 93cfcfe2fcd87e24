/*
 * Hosts an embedded HTML video player inside a popup. Once the control is loaded, it places a
 * WebBrowser over a placement element and navigates it to the Player.htm resource. After that page
 * finishes loading, it calls the page's loadPlayer script with the stored video key. It also
 * exposes the IPopupFrame events for closing and title changes.
 */
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views.Controls.WebBrowserOveray;
using Kies.UI.Dialogs;
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace Kies.Plugin.AStore.Views.Controls.Youtube
{
    /// <summary>
    /// Interaction logic for YoutubeShowPlayer.xaml
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class YoutubeShowPlayer : UserControl, IPopupFrame
    {
        private WebBrowser wb;
        private string _videoKey = string.Empty;

        #region Constructor
        public YoutubeShowPlayer(string videoKey)
        {
            InitializeComponent();
            _videoKey = videoKey;
            Loaded += new RoutedEventHandler(ShowPlayer_Loaded);
        }
        #endregion

        #region Event hander
        void ShowPlayer_Loaded(object sender, RoutedEventArgs e)
        {
            // The browser comes from the overlay helper bound to _webBrowserPlacementTarget, not
            // from the control's own XAML.
            WebBrowserOverlay webBrowserHelper = new WebBrowserOverlay(_webBrowserPlacementTarget);
            wb = webBrowserHelper.WebBrowser;

            Uri uri = new Uri("pack://application:,,,/AStorePlugin;component/Views/Controls/Youtube/Player.htm", UriKind.Absolute);
            if (uri != null)
            {
                System.Windows.Resources.StreamResourceInfo sri = Application.GetResourceStream(uri);
                if (sri != null)
                {
                    System.IO.Stream stream = sri.Stream;
                    wb.NavigateToStream(stream);
                    // The Navigated handler is hooked after NavigateToStream; it then subscribes
                    // LoadCompleted, so the script call waits for the page to finish loading.
                    wb.Navigated += new System.Windows.Navigation.NavigatedEventHandler(wb_Navigated);
                }
            }
        }

        void wb_Navigated(object sender, NavigationEventArgs e)
        {
            WebBrowser wb = sender as WebBrowser;
            if (wb != null)
            {
                wb.LoadCompleted += new LoadCompletedEventHandler(wb_LoadCompleted);
            }
        }

        void wb_LoadCompleted(object sender, NavigationEventArgs e)
        {
            WebBrowser wb = sender as WebBrowser;
            if (wb != null)
            {
                // Removes itself so loadPlayer runs once per subscription; a new delegate instance
                // still matches because delegate equality compares target and method.
                wb.LoadCompleted -= new LoadCompletedEventHandler(wb_LoadCompleted);

                // loadPlayer has to be defined by Player.htm; the key is passed as its only
                // argument.
                wb.InvokeScript("loadPlayer", new object[] { _videoKey });
            }
        }
        #endregion

        #region Method
        public event Close Closed;

        public event SetTitle TitleChange;

        public bool DialogResult
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing; closing is signalled only by raising Closed through ClosePopup.
        /// </summary>
        public void Close()
        {
        }

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        private void ClosePopup()
        {
            if (Closed != null)
                Closed();
        }
        #endregion
    }
}
