using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;

namespace Kies.Plugin.SyncProviderLib.Yahoo.HttpWeb
{
    /// <summary>
    /// The HTTP requests of the Yahoo provider: GET, form POST, and POST or PUT of an XML body, each
    /// carrying the Authorization header that the provider signed for it (the header holds for the
    /// next request only), and the answers read as text or XML.
    /// </summary>
    public class YahooHttpWeb
    {
        private string _authorization;
        private string _authKey;

        /// <summary>The provider the requests are made for.</summary>
        public YahooProvider provider;

        /// <summary>The signed OAuth header for the next request.</summary>
        public string setAuthorization_header
        {
            set { _authorization = value; }
        }

        /// <summary>The account's token, kept for the requests of the session.</summary>
        public string setAuthKey
        {
            set { _authKey = value; }
        }

        /// <summary>
        /// The address with the query parameters (the given ones, and format=xml) appended; the
        /// parameters come back in parameters.
        /// </summary>
        public void GetUriWithDefaultParams(string uri, ref string fullUri, ref Hashtable parameters)
        {
            if (parameters == null)
            {
                parameters = new Hashtable();
            }
            if (!parameters.ContainsKey("format"))
            {
                parameters.Add("format", "xml");
            }
            StringBuilder query = new StringBuilder(uri);
            char separator = uri.Contains("?") ? '&' : '?';
            foreach (DictionaryEntry entry in parameters)
            {
                query.Append(separator).Append(HttpUtility.UrlEncode(Convert.ToString(entry.Key)))
                     .Append('=').Append(HttpUtility.UrlEncode(Convert.ToString(entry.Value)));
                separator = '&';
            }
            fullUri = query.ToString();
        }

        public HttpWebResponse GetRequest(string uri)
        {
            return Send("GET", uri, null, null);
        }

        /// <summary>A form POST of the parameters.</summary>
        public HttpWebResponse PostRequest(string uri, Hashtable parameters)
        {
            StringBuilder form = new StringBuilder();
            foreach (DictionaryEntry entry in parameters)
            {
                if (form.Length > 0)
                {
                    form.Append('&');
                }
                form.Append(HttpUtility.UrlEncode(Convert.ToString(entry.Key))).Append('=')
                    .Append(HttpUtility.UrlEncode(Convert.ToString(entry.Value)));
            }
            return Send("POST", uri, form.ToString(), "application/x-www-form-urlencoded");
        }

        public HttpWebResponse GetPost(string uri, string xml)
        {
            return Send("POST", uri, xml, "application/xml");
        }

        public HttpWebResponse GetPut(string uri, string xml)
        {
            return Send("PUT", uri, xml, "application/xml");
        }

        public string GetResonseToString(HttpWebResponse response)
        {
            if (response == null)
            {
                return string.Empty;
            }
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>The answer as XML; null for no answer or an empty one.</summary>
        public XmlDocument GetResponseToXML(HttpWebResponse response)
        {
            string text = GetResonseToString(response);
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(text);
            return document;
        }

        private HttpWebResponse Send(string method, string uri, string body, string contentType)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            if (!string.IsNullOrEmpty(_authorization))
            {
                request.Headers.Add("Authorization", _authorization);
                _authorization = null;
            }
            if (body != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentType = contentType;
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            return (HttpWebResponse)request.GetResponse();
        }
    }
}
