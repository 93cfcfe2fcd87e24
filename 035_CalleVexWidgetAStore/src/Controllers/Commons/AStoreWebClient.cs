/*
 * WebClient subclass that keeps one cookie container for the client's lifetime, so cookies from
 * responses are sent on later requests. It also stamps each HTTP request with a fixed user-agent
 * and a five-minute timeout. GetWebRequest attaches the container before a request goes out, and
 * GetWebResponse copies the response cookies back into it.
 */
using System;
using System.Net;
using CalleVex.Common.Data;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class AStoreWebClient : WebClient
    {
        CookieContainer _cookieContainer = new CookieContainer();
        CookieCollection _cookieCollection = null;
        private String _userAgent = @"Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1; GTB6.4; .NET CLR 2.0.50727; MS-RTC LM 8; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729; InfoPath.2; Zune 4.0)";
        /// <summary>
        /// 5 * 60 * 1000 = 300000 milliseconds, the unit HttpWebRequest.Timeout uses.
        /// </summary>
        private Int32 _timeout = 5 * 60 * 1000;

        public AppFileInfo Info { get; set; }


        protected override WebRequest GetWebRequest(Uri address)
        {

            WebRequest req = base.GetWebRequest(address);

            if (req is HttpWebRequest)
            {
                HttpWebRequest httpReq = (req as HttpWebRequest);
                // Reads the cookies already stored for this URI and adds them back before
                // attaching the container, so stored cookies travel with the request.
                _cookieCollection = _cookieContainer.GetCookies(httpReq.RequestUri);
                _cookieContainer.Add(httpReq.RequestUri, _cookieCollection);
                httpReq.CookieContainer = _cookieContainer;
                httpReq.UserAgent = _userAgent;
                httpReq.Timeout = _timeout;
            }

            return req;
        }

        protected override WebResponse GetWebResponse(WebRequest request)
        {
            WebResponse resp = base.GetWebResponse(request);

            if (resp is HttpWebResponse)
            {
                // Only HTTP responses carry a Cookies collection; for any other response, the
                // collection left by the last request or response is what gets added below.
                _cookieCollection = (resp as HttpWebResponse).Cookies;
            }

            _cookieContainer.Add(_cookieCollection);
            _cookieContainer.SetCookies(resp.ResponseUri, _cookieContainer.GetCookieHeader(resp.ResponseUri));

            return resp;
        }
    }

}
