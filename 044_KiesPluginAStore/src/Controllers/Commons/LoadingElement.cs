/*
 * A control that loads an XML document in the background, hands it either to an assigned
 * XmlDataProvider or to RootElement's DataContext, and then hides itself. Setting Uri, setting
 * DataUri to a Uri, or calling Refresh queues DoDataDownload on the thread pool. DoDataDownload
 * posts back to the dispatcher at ContextIdle priority and points a new XmlDataProvider at
 * DataUri, or at Uri when DataUri is null. When that provider raises DataChanged,
 * XmlProviderDataChanged copies its document into the target and unsubscribes.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Properties;
using System.Windows.Data;
using System.Xml;
using System.Text;
using System.Threading;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// This class displays the refreshing layout while the xml is downloaded
    /// </summary>
    public partial class LoadingElement : System.Windows.Controls.Control
    {
        public static readonly DependencyProperty RootElementProperty =
                DependencyProperty.Register("RootElement", typeof(FrameworkElement),
                typeof(LoadingElement), new PropertyMetadata());

        public static readonly DependencyProperty DataUriProperty =
                DependencyProperty.Register("DataUri", typeof(Uri),
                typeof(LoadingElement), new PropertyMetadata(new PropertyChangedCallback(DataUriChanged)));

        public static readonly DependencyProperty XmlDataProviderProperty =
                DependencyProperty.Register("XmlDataProvider", typeof(XmlDataProvider),
                typeof(LoadingElement), new PropertyMetadata(new PropertyChangedCallback(XmlDataProviderChanged)));

        /// <summary>
        /// Set once an XmlDataProvider is assigned and never reset, so loaded documents go to that
        /// provider instead of RootElement.
        /// </summary>
        private bool isProvider = false;

        /// <summary>
        /// Stamped when a load is started.
        /// </summary>
        private DateTime dataDownloadTime;
        /// <summary>
        /// Stamped when the provider raises DataChanged.
        /// </summary>
        private DateTime dataDownloadCompleteTime;

        private Uri _uri;

        public Uri Uri
        {
            get
            {
                return _uri;
            }
            set
            {
                _uri = value;

                // Every assignment queues a new load, even when the value is unchanged.
                System.Threading.ThreadPool.QueueUserWorkItem(DoDataDownload, this);
            }
        }

        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        public FrameworkElement RootElement
        {
            get { return (FrameworkElement)GetValue(RootElementProperty); }
            set { SetValue(RootElementProperty, value); }
        }

        public XmlDataProvider XmlDataProvider
        {
            get { return (XmlDataProvider)GetValue(XmlDataProviderProperty); }
            set { SetValue(XmlDataProviderProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        public void Refresh()
        {
            ThreadPool.QueueUserWorkItem(DoDataDownload, this);
        }

        public LoadingElement()
        {
            // Loads the control's resource dictionary from the plugin assembly's theme XAML.
            this.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("AStorePlugin;component/Themes/AStoreLoadingElement.xaml", UriKind.Relative));
        }

        private static void XmlDataProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LoadingElement control = d as LoadingElement;

            if (control != null)
            {
                control.isProvider = true;
            }
        }

        private static void DataUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a non-null Uri starts a load. Setting DataUri to null does nothing.
            if (e.NewValue is Uri)
            {
                Uri url = e.NewValue as Uri;

                LoadingElement control = d as LoadingElement;

                if (control != null)
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(control.DoDataDownload, d);
                }
            }
        }

        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }

        private void wc_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                WebClient webClient = sender as WebClient;

                if (webClient != null)
                {
                    string result = UTF8Encoding.UTF8.GetString(e.Result);
                    XmlDocument xd = new XmlDocument();
                    // With a null resolver, external DTDs and entities are not fetched while
                    // parsing.
                    xd.XmlResolver = null;

                    xd.LoadXml(result.Substring(result.IndexOf("<"), result.LastIndexOf(">") - result.IndexOf("<") + 1));

                    if (isProvider)
                    {
                        XmlDataProvider.Document = xd;
                    }
                    else
                    {
                        RootElement.DataContext = xd;
                    }

                    this.Visibility = Visibility.Collapsed;

                    webClient.Dispose();

                    webClient.DownloadDataCompleted -= new DownloadDataCompletedEventHandler(wc_DownloadDataCompleted);
                    webClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
                }
            }
            catch
            {

            }
        }

        private void XmlProviderDataChanged(object sender, EventArgs e)
        {
            dataDownloadCompleteTime = DateTime.Now;

            XmlDataProvider xdp = sender as XmlDataProvider;

            if (xdp == null)
                return;

            // On a provider error, the handler only unsubscribes and the control stays visible.
            if (xdp.Error != null)
            {
                xdp.DataChanged -= new EventHandler(XmlProviderDataChanged);
                return;
            }

            if (isProvider)
            {
                XmlDataProvider.Document = xdp.Document;
            }
            else
            {
                RootElement.DataContext = xdp.Document;
            }

            this.Visibility = Visibility.Collapsed;

            xdp.DataChanged -= new EventHandler(XmlProviderDataChanged);
        }

        private void DoDataDownload(object obj)
        {
            // The thread-pool call comes back to the UI thread here, because XmlDataProvider and
            // Visibility must be used there. ContextIdle lets higher-priority dispatcher work run
            // first.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
            {
                LoadingElement control = obj as LoadingElement;

                if (control != null)
                {
                    XmlDataProvider xdp = new XmlDataProvider();

                    // The handler is attached before Source is assigned, so it is already in place
                    // when the load begins.
                    xdp.DataChanged += new EventHandler(XmlProviderDataChanged);

                    try
                    {
                        // DataUri takes precedence, and Uri is used only when DataUri is null.
                        if (control.DataUri == null)
                        {
                            xdp.Source = control.Uri;
                        }
                        else
                        {
                            xdp.Source = control.DataUri;
                        }
                    }
                    catch
                    {
                        // If the source cannot be assigned, the control is hidden without any
                        // document being loaded.
                        this.Visibility = Visibility.Collapsed;
                    }

                    dataDownloadTime = DateTime.Now;
                }
            }));
        }
    }
}
