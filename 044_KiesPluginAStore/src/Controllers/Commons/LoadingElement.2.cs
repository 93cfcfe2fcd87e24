using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using System.Threading;
using System.Net;
using System.Windows.Threading;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Control that loads XML in the background and hides itself once the data arrives. The
    /// document goes to XmlDataProvider when that property has been set, otherwise to the
    /// DataContext of RootElement.
    /// </summary>
    public class LoadingElement : Control
    {
        #region Variables
        /// <summary>
        /// Becomes true once XmlDataProvider is assigned and never goes back to false. It decides
        /// where loaded documents are sent.
        /// </summary>
        public bool isProvider = false;
        /// <summary>
        /// XmlDataProvider Source Uri
        /// </summary>
        public static readonly DependencyProperty RootElementProperty =
            DependencyProperty.Register("RootElement", typeof(FrameworkElement), typeof(LoadingElement), new PropertyMetadata());

        /// <summary>
        /// DataBinding 을 이용하여 데이터 DataUri 에 존재하는 XML 파일로 동기화 합니다.
        /// </summary>
        public static readonly DependencyProperty DataUriProperty = DependencyProperty.Register("DataUri",
            typeof(Uri), typeof(LoadingElement), new PropertyMetadata(DataUriChanged));

        /// <summary>
        /// XmlDataProvider
        /// </summary>
        public static readonly DependencyProperty XmlDataProviderProperty = DependencyProperty.Register("XmlDataProvider",
           typeof(XmlDataProvider), typeof(LoadingElement), new PropertyMetadata(XmlDataProviderChanged));

        private UriProvider uriProvider;
        #endregion

        #region Loader Binding

        /// <summary>
        /// XmlDataProvider 의 Source 로 할당할 데이터를 로딩할 웹사이트 주소를 연결합니다.
        /// </summary>
        public UriProvider UriProvider
        {
            get
            {
                return uriProvider;
            }
            set
            {
                uriProvider = value;
                // Each assignment, including assigning null, starts a new load.
                ThreadPool.QueueUserWorkItem(new WaitCallback(DoDataDownload), this);
            }
        }

        /// <summary>
        /// 비동기 웹 클라이언트의 응답으로 Url 경로를 전달합니다.
        /// </summary>
        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set
            {
                SetValue(DataUriProperty, value);
            }
        }

        public FrameworkElement RootElement
        {
            get { return (FrameworkElement)GetValue(RootElementProperty); }
            set { SetValue(RootElementProperty, value); }
        }

        /// <summary>
        /// XmlDataProvider 의 할당이 필요한 경우 직접 할당 합니다.
        /// </summary>
        public XmlDataProvider XmlDataProvider
        {
            get
            {
                return (XmlDataProvider)GetValue(XmlDataProviderProperty);
            }
            set
            {
                SetValue(XmlDataProviderProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Loads the control's theme resources from the plug-in assembly. A missing XAML resource
        /// would make construction throw.
        /// </summary>
        public LoadingElement()
        {
            // Resource Dictionary 설정
            Resources =
                (ResourceDictionary)
                Application.LoadComponent(new Uri("AStorePlugin;component/Themes/AStoreLoadingElement.xaml", UriKind.Relative));

        }

        private static void XmlDataProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // isProvider 를 true 로 전환하여 XML Document 를 전달합니다.
            var loading = (LoadingElement)d;
            loading.isProvider = true;
        }

        /// <summary>
        /// A null Uri does not start a load. Clearing DataUri therefore leaves the last loaded data
        /// in place.
        /// </summary>
        private static void DataUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var data = (Uri)e.NewValue;
            if (data == null)
            {
                return;
            }

            var loader = (LoadingElement)d;

            ThreadPool.QueueUserWorkItem(new WaitCallback(loader.DoDataDownload), d);
        }

        public override void OnApplyTemplate()
        {

            base.OnApplyTemplate();
        }

        private DateTime dataDownloadTime;
        private DateTime dataDownloadCompleteTime;

        /// <summary>
        /// Runs on a pool thread only to post the work back to the UI dispatcher at ContextIdle.
        /// The XmlDataProvider and the control's properties must be used on the UI thread.
        /// </summary>
        private void DoDataDownload(object obj)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {

                var loader = (LoadingElement)obj;

                XmlDataProvider xdp = new XmlDataProvider();
                // A new provider is made for each load. The handler detaches itself after the
                // first data change, so repeated refreshes do not stack handlers.
                xdp.DataChanged += XmlProviderDataChanged;

                try
                {
                    // DataUri takes priority. UriProvider is used only when DataUri is null, and
                    // if UriProvider is also null the exception hides the control.
                    if (loader.DataUri == null)
                    {
                        xdp.Source = loader.UriProvider.Uri;
                    }
                    else
                    {
                        xdp.Source = loader.DataUri;
                    }


                }
                catch (Exception)
                {
                    Visibility = Visibility.Hidden;
                }
                dataDownloadTime = DateTime.Now;
            }));
        }

        void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }

        void wc_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                var wc = (WebClient)sender;

                string data = System.Text.UTF8Encoding.UTF8.GetString(e.Result);

                XmlDocument dataSource = new XmlDocument();
                // With no resolver, external DTDs and entities are never fetched.
                dataSource.XmlResolver = null;
                // Keeps only the text from the first '<' to the last '>', so anything before or
                // after the XML is dropped. Text with no '<' or '>' throws, and the outer catch
                // swallows it.
                dataSource.LoadXml(data.Substring(data.IndexOf("<"), data.LastIndexOf(">") - data.IndexOf("<") + 1));

                if (isProvider)
                {
                    XmlDataProvider.Document = dataSource;
                }
                else
                {
                    RootElement.DataContext = dataSource;
                }

                Visibility = Visibility.Hidden;
                wc.Dispose();
                wc.DownloadDataCompleted -= wc_DownloadDataCompleted;
                wc.DownloadProgressChanged -= wc_DownloadProgressChanged;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The completion time is recorded before the null check, so it is set even when the sender
        /// is not an XmlDataProvider.
        /// </summary>
        private void XmlProviderDataChanged(object sender, EventArgs e)
        {
            var xmlProvider = sender as XmlDataProvider;
            dataDownloadCompleteTime = DateTime.Now;
            if (xmlProvider == null) return;
            if (isProvider)
            {
                XmlDataProvider.Document = xmlProvider.Document;
            }
            else
            {
                RootElement.DataContext = xmlProvider.Document;
            }

            Visibility = Visibility.Hidden;
            xmlProvider.DataChanged -= XmlProviderDataChanged;
        }

        /// <summary>
        /// Reloads from DataUri, or from UriProvider when DataUri is null.
        /// </summary>
        public void Refresh()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(DoDataDownload), this);
        }
    }
}
