using System;
using System.Net;

namespace Kies.Plugin.StoreLib.Helpers
{
    /// <summary>
    /// A finished HTTP request: the hash code that HttpWebRequestAsync returned for it, the
    /// answer's body (null when none was read) and the HTTP status code.
    /// </summary>
    public class HttpRequestDataEventArgs : EventArgs
    {
        public HttpRequestDataEventArgs(int reqHashCode, string data, HttpStatusCode statusCode)
        {
            ReqHashCode = reqHashCode;
            Data = data;
            StatusCode = statusCode;
        }

        public int ReqHashCode { get; private set; }
        public string Data { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
    }
}
