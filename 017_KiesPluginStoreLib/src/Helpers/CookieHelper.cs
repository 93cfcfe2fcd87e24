using System;
using System.IO;
using System.Net;
using System.Text;
using Kies.Interface.Util;

namespace Kies.Plugin.StoreLib.Helpers
{
    /// <summary>
    /// Sends a store request asynchronously with the store session's cookies, and raises
    /// HttpRequestCompleted with the answer. The cookies are shared by every request, so a
    /// session cookie that one answer sets goes with the next request.
    /// </summary>
    public class CookieHelper
    {
        private static readonly CookieContainer _cookieContainer = new CookieContainer();

        public event HttpRequestCompletedEventHandler HttpRequestCompleted;

        /// <summary>
        /// Starts a GET of the URI and returns the request's hash code, which the completion event
        /// carries; -1 when the request cannot start.
        /// </summary>
        public int HttpWebRequestAsync(string uri)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.CookieContainer = _cookieContainer;
                request.UserAgent = "QUAVILOR_KIES";
                int hashCode = request.GetHashCode();
                request.BeginGetResponse(ResponseCallback, request);
                return hashCode;
            }
            catch (Exception ex)
            {
                KiesLogger.Log("[CookieHelper] " + ex.Message);
                return -1;
            }
        }

        private void ResponseCallback(IAsyncResult result)
        {
            HttpWebRequest request = (HttpWebRequest)result.AsyncState;
            string data = null;
            HttpStatusCode statusCode = 0;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(result))
                {
                    statusCode = response.StatusCode;
                    data = ReadBody(response);
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    statusCode = response.StatusCode;
                    response.Close();
                }
                KiesLogger.Log("[CookieHelper] " + ex.Message);
            }

            var handler = HttpRequestCompleted;
            if (handler != null)
            {
                handler(this, new HttpRequestDataEventArgs(request.GetHashCode(), data, statusCode));
            }
        }

        private static string ReadBody(HttpWebResponse response)
        {
            // Without a charset in the content type the answer is read as UTF-8.
            Encoding encoding = Encoding.UTF8;
            string contentType = response.ContentType ?? string.Empty;
            if (contentType.IndexOf("charset", StringComparison.OrdinalIgnoreCase) >= 0 && !string.IsNullOrEmpty(response.CharacterSet))
            {
                try
                {
                    encoding = Encoding.GetEncoding(response.CharacterSet);
                }
                catch (ArgumentException)
                {
                }
            }
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
