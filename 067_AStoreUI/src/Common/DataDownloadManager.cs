/*
 * Downloads XML for a LoadingDataInfo and makes the parsed document the DataContext of the target
 * element. The response bytes are decoded as UTF-8 and trimmed to the span from the first '<' to
 * the last '>' before parsing. A failed or cancelled download leaves the DataContext as it was.
 * The DataUri attached property is registered with a change callback that does nothing.
 */
using System;
using System.Windows.Threading;
using System.Net;
using System.Xml;
using System.Windows;
using System.Text;

namespace AStoreUI.Common
{
    public static class DataDownloadManager
    {
        public static readonly DependencyProperty DataUriProperty = DependencyProperty.RegisterAttached("DataUri", typeof(Uri), typeof(DataDownloadManager), new PropertyMetadata(new PropertyChangedCallback(DataUriChanged)));

        public static void SetDataUri(DependencyObject d, Uri value)
        {
            d.SetValue(DataUriProperty, value);
        }

        public static Uri GetDataUri(DependencyObject d)
        {
            return (Uri)d.GetValue(DataUriProperty);
        }

        private static void DataUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void DoDataDownload(object obj)
        {
            LoadingDataInfo loadingDataInfo = (LoadingDataInfo)obj;
            WebClient webClient = new WebClient();
            webClient.DownloadDataCompleted += delegate(object sender, DownloadDataCompletedEventArgs e)
            {
                if (e.Error != null || e.Cancelled)
                {
                    return;
                }
                string tempStr = Encoding.UTF8.GetString(e.Result);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(tempStr.Substring(tempStr.IndexOf("<"), tempStr.LastIndexOf(">") - tempStr.IndexOf("<") + 1));
                // Marshals the assignment onto the element's dispatcher, so it runs on the thread
                // that owns the element.
                loadingDataInfo.RootElement.Dispatcher.BeginInvoke(new Action(delegate()
                {
                    loadingDataInfo.RootElement.DataContext = xmlDoc;
                }), null);
            };
            webClient.DownloadDataAsync(loadingDataInfo.DataUri);
        }
    }

    /// <summary>
    /// Bundles the target element, a loading element and the source URI into the one object that
    /// DoDataDownload takes.
    /// </summary>
    public class LoadingDataInfo
    {
        public LoadingDataInfo(FrameworkElement rootElement, FrameworkElement loadingElement, Uri dataUri)
        {
            this.RootElement = rootElement;
            this.DataUri = dataUri;
            this.LoadingElement = loadingElement;
        }
        public FrameworkElement RootElement { get; set; }
        public FrameworkElement LoadingElement { get; set; }
        public Uri DataUri { get; set; }
    }
}
