/*
 * Opens popup windows that host a web browser control at a given URL. A popup runs either on the
 * caller's dispatcher with the main window as owner, or on a new STA thread with its own
 * dispatcher loop. Unless multiple popups are allowed, a static dictionary keyed by URL keeps one
 * window per URL, and a repeat request activates the existing window instead. Navigate stores the
 * title, icon, size and multi-popup flag in static fields before any window is built, and the
 * thread path reads them from there. Closing a window removes its dictionary entry and unhooks it
 * from the main window's close notification, which closes each subscribed popup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.Common.Util;
using CalleVex.MainStage.Setting;
using CalleVex.UI.Common;
using System.Windows;

namespace CalleVex.MainStage
{
    /// <summary>
    /// SimpleBrowser.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SimpleBrowser
    {
        public string PopupUrl { get; set; }

        public bool CheckDoNotDisplayAgain
        {
            get
            {
                // IsChecked is a nullable bool, so a null state counts as unchecked.
                return (ui_cbxDoNotDisplayNextTime.IsChecked == true);
            }
        }

        /// <summary>
        /// Stored only as the checkbox's visibility: true shows it and false collapses it.
        /// OnSimpleBrowserClosed reads it back to decide whether to save the choice.
        /// </summary>
        public bool IsFirstEasyGuide
        {
            get { return (ui_cbxDoNotDisplayNextTime.Visibility == Visibility.Visible); }
            set
            {
                if (value == true) 
                { 
                    ui_cbxDoNotDisplayNextTime.Visibility = Visibility.Visible; 
                }
                else 
                { 
                    ui_cbxDoNotDisplayNextTime.Visibility = Visibility.Collapsed; 
                }
            }
        }

        /// <summary>
        /// Set by Navigate just before a window is created; the new-thread path reads them on its
        /// own thread after Start.
        /// </summary>
        private static string _popupTitle;
        private static string _popupIconUrl;
        private static Size _popupSize;
        private static bool _allowMultiPopup;

        /// <summary>
        /// Maps each URL to its open popup while multi-popup is off. Every access locks the
        /// dictionary itself, since windows on different threads add and remove entries.
        /// </summary>
        private static Dictionary<string, SimpleBrowser> _singlePopupBrowserDictionary = new Dictionary<string, SimpleBrowser>();

        private static void SimpleBrowserPopupThread(object param)
        {
            // Runs on its own STA thread, so the window created here belongs to this thread's
            // dispatcher.
            var url = param as string;
            if (url != null)
            {
                var browser = new SimpleBrowser();
                browser.Title = _popupTitle;
                try
                {
                    var iconUri = new Uri(_popupIconUrl, UriKind.RelativeOrAbsolute);
                    browser.Icon = BitmapFrame.Create(iconUri);
                }
                catch (Exception)
                {
                    // do nothing
                }

                browser.Width = _popupSize.Width;
                browser.Height = _popupSize.Height;

                if (!_allowMultiPopup)
                {
                    lock (_singlePopupBrowserDictionary)
                    {
                        SimpleBrowser existing;
                        // Checked again under the lock because another request can add the same
                        // URL after Navigate's check and before this thread runs. If it is found,
                        // the new window is dropped unshown and the ApplicationClosed handler
                        // added in its constructor is removed.
                        if (_singlePopupBrowserDictionary.TryGetValue(url, out existing))
                        {
                            MainWindow.ApplicationClosed -= browser.Application_Closed;
                            // Activate must run on the existing window's own thread, so it is
                            // queued on that window's dispatcher.
                            existing.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => { existing.Activate(); }));
                            return;
                        }
                        _singlePopupBrowserDictionary.Add(url, browser);
                    }
                }

                browser.Closed += OnSimpleBrowserClosed;
                browser.PopupUrl = url;
                browser.Show();

                var uri = new Uri(url);
                browser.ui_wbrSimple.Navigate(uri);

                browser.Topmost = false;
                // Closing the window shuts down this thread's dispatcher, which ends
                // Dispatcher.Run below and lets the thread exit.
                browser.Closed += (sender, args) =>
                    {
                        browser.Dispatcher.InvokeShutdown();
                    };

                // Runs this thread's message loop and returns only after the shutdown above.
                Dispatcher.Run();
            }
        }

        private SimpleBrowser()
        {
            InitializeComponent();

            ui_wbrSimple.Navigated += WbrSimple_Navigated;
            // Each popup subscribes here; OnSimpleBrowserClosed, or the duplicate check in the
            // thread path, removes the subscription.
            MainWindow.ApplicationClosed += Application_Closed;
        }

        private void WbrSimple_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs args)
        {
        }

        public static void Navigate(string url, string mainTitle, string iconUrl, Size size, bool newDispatcher, bool allowMultiPopup)
        {
            // Passes false for isFirstEasyGuide, so the do-not-show-again checkbox is collapsed.
            Navigate(url, mainTitle, iconUrl, size, newDispatcher, allowMultiPopup, false);
        }

        public static void Navigate(string url, string mainTitle, string iconUrl, Size size, bool newDispatcher, bool allowMultiPopup, bool isFirstEasyGuide)
        {
            // When a window for this URL exists, it is activated on its own dispatcher and the
            // method returns without touching the static fields.
            if (!allowMultiPopup)
            {
                SimpleBrowser browser = null;
                lock (_singlePopupBrowserDictionary)
                {
                    if (_singlePopupBrowserDictionary.TryGetValue(url, out browser))
                    {
                        browser.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => { browser.Activate(); }));
                        return;
                    }
                }
            }

            _popupTitle = mainTitle;
            _popupIconUrl = iconUrl;
            _popupSize = size;
            _allowMultiPopup = allowMultiPopup;

            // On the caller's thread, the window gets the main window as Owner and shows the guide
            // checkbox when asked; the new-thread path sets neither.
            if (!newDispatcher)
            {
                var browser = new SimpleBrowser();
                browser.IsFirstEasyGuide = isFirstEasyGuide;
                browser.Title = _popupTitle;
                try
                {
                    var iconUri = new Uri(_popupIconUrl, UriKind.RelativeOrAbsolute);
                    browser.Icon = BitmapFrame.Create(iconUri);
                }
                catch (Exception)
                {
                    // do nothing
                }

                browser.Width = _popupSize.Width;
                browser.Height = _popupSize.Height;
                browser.Owner = Application.Current.MainWindow;

                if (!_allowMultiPopup)
                {
                    lock (_singlePopupBrowserDictionary)
                    {
                        _singlePopupBrowserDictionary.Add(url, browser);
                    }
                }
                browser.Closed += OnSimpleBrowserClosed;
                browser.PopupUrl = url;
                browser.Show();

                
                // new Uri(url) needs an absolute URL and throws on a relative one, after the
                // window is already shown.
                var uri = new Uri(url);
                browser.ui_wbrSimple.Navigate(uri);
            }
            else
            {
                var browserThread = new System.Threading.ParameterizedThreadStart(SimpleBrowserPopupThread);
                var thread = new System.Threading.Thread(browserThread);
                // The browser window needs an STA thread, so the apartment is set before Start.
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.Start(url);
            }
        }
        
        private static void OnSimpleBrowserClosed(object sender, EventArgs args)
        {
            var browser = sender as SimpleBrowser;
            if (browser != null)
            {
                // The do-not-show-again choice is saved only when the guide checkbox was visible
                // and checked.
                if (browser.IsFirstEasyGuide && browser.CheckDoNotDisplayAgain)
                {
                    RegistryManager.MainFrameTooltipDisabled = true;
                }

                lock (_singlePopupBrowserDictionary)
                {
                    // Removing a URL that has no entry, as in multi-popup mode, leaves the
                    // dictionary unchanged.
                    _singlePopupBrowserDictionary.Remove(browser.PopupUrl);
                }

                browser.Closed -= OnSimpleBrowserClosed;
                MainWindow.ApplicationClosed -= browser.Application_Closed;
            }            
        }

        /// <summary>
        /// Close is queued on this window's own dispatcher because the window may live on a
        /// different thread.
        /// </summary>
        private void Application_Closed(object sender, EventArgs args)
        {
            // MainWindow의 Thread에서 의뢰가 온다.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { Close(); }));
        }
    }
}
