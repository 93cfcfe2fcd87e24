using System;
using System.Net;
using System.Text;
using System.Windows;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// A browser without a window: it sends a form (or a plain request) to a page and hands the
    /// page it gets back, as text, to BrowserDownloadCompleted on the UI thread.
    /// </summary>
    public class DummyBrowser
    {
        public static event BrowserEventHandler BrowserDownloadCompleted;

        public void Navigate(string url)
        {
            Navigate(url, null);
        }

        public void Navigate(string url, byte[] postData)
        {
            WebClient client = new WebClient();
            client.Encoding = Encoding.UTF8;
            if (postData != null)
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                client.UploadDataCompleted += (sender, e) => OnCompleted(e.Error == null && !e.Cancelled ? Encoding.UTF8.GetString(e.Result) : string.Empty);
                client.UploadDataAsync(new Uri(url), "POST", postData);
            }
            else
            {
                client.DownloadStringCompleted += (sender, e) => OnCompleted(e.Error == null && !e.Cancelled ? e.Result : string.Empty);
                client.DownloadStringAsync(new Uri(url));
            }
        }

        private static void OnCompleted(string result)
        {
            BrowserEventHandler handler = BrowserDownloadCompleted;
            if (handler == null)
                return;
            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(handler, result);
            else
                handler(result);
        }
    }
}
