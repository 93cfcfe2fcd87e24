/*
 * Sends asynchronous HTTP requests to the store server and hands the parsed XML answers, or
 * file-download progress, back to callers. InitializeRequestUri fills a map from each service
 * request to its full address. The Request family appends caller arguments, creates an
 * HttpWebRequest whose hash code becomes the request ID, registers it in _requestDic and starts
 * it. WebRequestCallback parses the body, turns network failures into error XML and forwards
 * everything through ShootNetworkResponse to the UI dispatcher, then removes the ID. POST requests
 * first pass through RequestDrm_Callback, downloads resume through DownloadPackage_Callback, and
 * every request shares one cookie container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Xml.Linq;
using System.Windows.Resources;
using Kies.Plugin.AStore.Controllers.Utils;
using System.IO;
using System.Threading;
using System.Windows;
using Kies.Plugin.AStore.Properties;
using System.Security.Cryptography;
using System.Windows.Threading;

namespace Kies.Plugin.AStore.Controllers.Engines
{
    internal sealed partial class AStoreWebDataEngine
    {
        #region Fields

        private const string _HTTP_PROTOCOL = "http://";
        private const string _SECURE_PROTOCOL = "https://";
        private const string _COMMON = "/common/";
        private const string _PRODUCT = "/product/";
        private const string _MEMBER = "/member/";
        private const string _ORDER = "/order/";
        /// <summary>
        /// RequestProtocolParsing also searches for these two suffixes to pick the service segment
        /// out of an address for log lines.
        /// </summary>
        private const string _FINISH = ".as";
        private const string _FINISHXML = ".xml";
        /// <summary>
        /// Host used by RequestWidgetCommon and RequestLanguageResource regardless of the server
        /// set in InitializeRequestUri. RequestCountryParsing logs any host containing "img" simply
        /// as "img".
        /// </summary>
        private const string _IMG_DOMAIN = "img.astore.example";
        private const string _UNKNOWN_ERROR = "Unknown response error. Please restart widget.";

        /// <summary>
        /// Holds the full address for each service request, without query text. Only
        /// InitializeRequestUri fills it. The enum-based Request overload reads it, and a missing
        /// key throws there, which is caught and turned into a -1 return.
        /// </summary>
        Dictionary<AStoreServiceRequest, string> _serviceRequestDic = new Dictionary<AStoreServiceRequest, string>();
        /// <summary>
        /// Pending requests keyed by the HttpWebRequest hash code that callers receive as the
        /// request ID. An entry is added before the request starts. It is removed by
        /// WebRequestCallback, by ShootNetworkDownResponse on a final download status, by
        /// CancelRequest, or by Dispose. Completion callbacks run on thread-pool threads, so access
        /// is wrapped in lock on the dictionary itself.
        /// </summary>
        Dictionary<int, AStoreRequestItemBase> _requestDic = new Dictionary<int, AStoreRequestItemBase>();

        /// <summary>
        /// Last address given to InitializeRequestUri. The Cookies property uses it to choose which
        /// cookies to return.
        /// </summary>
        string _currentServerDomain;
        /// <summary>
        /// One container is attached to every XML request by SetCookieContainer. Cookies set by one
        /// answer, such as a session cookie after login, are therefore sent with later requests and
        /// can be read through Cookies and SessionCookie.
        /// </summary>
        CookieContainer _cookieCon;

        #endregion Fields

        #region .ctor
        /// <summary>
        /// Only the cookie container is created here. The address map stays empty until
        /// InitializeRequestUri runs, so enum-based requests fail with -1 before that.
        /// </summary>
        public AStoreWebDataEngine()
        {
            _cookieCon = new CookieContainer();

            AStoreLogger.Information("AStoreWebDataEngine is created.");
        }

        /// <summary>
        /// The finalizer only writes a log line. Aborting pending requests and clearing the maps is
        /// done by Dispose.
        /// </summary>
        ~AStoreWebDataEngine()
        {
            AStoreLogger.Information("AStoreWebDataEngine is destroyed.");
        }

        #endregion .ctor

        #region Callback

        /// <summary>
        /// Runs when the request stream for a POST started by RequestDrm is ready. It writes the
        /// stored body and then starts BeginGetResponse with the same item, so the answer is
        /// handled by WebRequestCallback exactly like a GET answer. If anything here throws, the
        /// caller instead receives an exception XML with code DR7007, so every DRM request ends in
        /// one callback.
        /// </summary>
        private void RequestDrm_Callback(IAsyncResult requestResult)
        {
            var requestItem = requestResult.AsyncState as AStoreXmlRequestItem;
            var request = requestItem.Request;

            // This is the same value RequestDrm stored as the dictionary key and returned to the
            // caller, because it comes from the same request object.
            int waitingNumber = request.GetHashCode();

            Stream requestStream = null;
            bool isFinallyPass = false;
            try
            {
                //request request item.
                string requestBody = requestItem.Body;
                byte[] requestStreamBuffer = null;
                // The body is sent as UTF-8 bytes. For example, an ASCII-only body of 120
                // characters becomes exactly 120 bytes.
                requestStreamBuffer = System.Text.Encoding.UTF8.GetBytes(requestBody);

                // Completes the asynchronous stream request. A connection failure surfaces here as
                // an exception and lands in the catch below.
                requestStream = request.EndGetRequestStream(requestResult);

                //wite POST body
                requestStream.Write(requestStreamBuffer, 0, requestStreamBuffer.Length);

                AStoreLogger.Information(string.Format("[AStoreWebDataEngine] [{0}] Request RequestDRM!!", waitingNumber));

                // The response is parsed, forwarded and removed from _requestDic by
                // WebRequestCallback.
                request.BeginGetResponse(new AsyncCallback(WebRequestCallback), requestItem); 
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] requestDrm Callback exception occur! {1}\n{2}", waitingNumber, ex.Message, ex.StackTrace));
                // The flag defers the error notification until after the finally block has closed
                // the request stream.
                isFinallyPass = true;
            }
            finally
            {
                if (requestStream != null)
                {
                    // The stream is closed on both the success and the failure path, because the
                    // finally block always runs.
                    requestStream.Close();
                }
            }

            // On failure no response callback will follow, so a synthetic error answer is produced
            // here instead.
            if (isFinallyPass)
            {
                AStoreLogger.Error("[AStoreWebDataEngine] An exception has occurred while process POST request for DRM!");

                // This method runs on a thread-pool thread, so the caller's handler is marshalled
                // onto the WPF dispatcher thread.
                Dispatcher uiDsp = Application.Current.Dispatcher;
                uiDsp.BeginInvoke(new Action(() =>
                {
                    requestItem.Callback(waitingNumber, AStoreXmlUtil.CreateExceptionXml("DR7007", "Cannot process DRM request", "Exception", waitingNumber), requestItem.State);
                }));

            }
        }

        /// <summary>
        /// Completion handler for every XML request, both GET and DRM POST. A readable answer is
        /// parsed, tagged with a hashCode element holding the request ID and passed to
        /// ShootNetworkResponse. A WebException is mapped to a WebErrorCode string, and any other
        /// failure to ErrorCode1000. Each error is also wrapped in XML and forwarded, so the
        /// caller's callback still fires. The finally block closes the response objects and removes
        /// the ID from _requestDic.
        /// </summary>
        private void WebRequestCallback(IAsyncResult requestResult)
        {
            HttpWebResponse response = null;
            Stream stream = null;
            StreamReader sr = null;
            // The ID stays 0 if the failure happens before the request is read from the async
            // state. Logs and error XML then carry 0.
            int requestID = 0;
            AStoreRequestItemBase requestItem = null;

            try
            {
                //Get Result XML
                requestItem = requestResult.AsyncState as AStoreRequestItemBase;
                HttpWebRequest request = requestItem.Request;
                requestID = request.GetHashCode();
                // EndGetResponse throws WebException both for network failures and for HTTP error
                // status codes. Those cases are handled in the WebException catch below.
                response = request.EndGetResponse(requestResult) as HttpWebResponse;

                stream = response.GetResponseStream();
                sr = new StreamReader(stream);
                // A body that is not well-formed XML makes Parse throw. That case ends in the
                // general catch as ErrorCode1000.
                XDocument resultXml = XDocument.Parse(sr.ReadToEnd());

                AStoreLogger.Success(string.Format("[AStoreWebDataEngine] [{0}] Response Country : {1}, Server Protocol : {2} : XML Vaild. Do response callback.", requestID, RequestCountryParsing(response.ResponseUri.ToString()), RequestProtocolParsing(response.ResponseUri.ToString())));
                // The hashCode element lets a handler shared by several requests match each answer
                // to the ID it got from Request.
                resultXml.Root.Add(new XElement("hashCode", requestID.ToString()));
                AStoreLogger.Information(string.Format("[AStoreWebDataEngine] [{0}] Response Country : {1}, Server Protocol : {2} : ShootNetworkResponse.", requestID, RequestCountryParsing(response.ResponseUri.ToString()), RequestProtocolParsing(response.ResponseUri.ToString()))); 
                // ShootNetworkResponse throws AStoreSessionException for result code "100" after
                // it has already queued the answer. It throws AStoreCloseException for an unknown
                // root element. Both exceptions are caught below.
                ShootNetworkResponse(requestID, resultXml, (requestItem as AStoreXmlRequestItem).Callback, (requestItem as AStoreXmlRequestItem).State);
            }
            catch (AStoreSessionException)
            {
                AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] Response Country : {1}, Server Protocol : {2} : Catch the AStoreSessionException!!", requestID.ToString(), RequestCountryParsing(response.ResponseUri.ToString()), RequestProtocolParsing(response.ResponseUri.ToString())));
                AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] [{0}] Response Country : {1}, Server Protocol : {2} : ShootSessionDisconnection() - Session Disconnected....................", requestID.ToString(), RequestCountryParsing(response.ResponseUri.ToString()), RequestProtocolParsing(response.ResponseUri.ToString())));
                // The event is raised on this thread-pool thread, not on the dispatcher.
                ShootSessionDisconnection();
            }
            catch (WebException webEx)
            {
                AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] WebException Occur. {1}\n{2}", requestID, webEx.Message, webEx.StackTrace));
                string errorXmlCode = null;
                XDocument errorXmlBody = null;
                // Each WebExceptionStatus maps to a fixed code string that travels to the caller
                // inside the error XML. Any status not listed becomes WebErrorCode1099.
                switch (webEx.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure: //name cannot be resolved at this time. If the host name is valid, the name resolver did not respond or no DNS records were returned.
                        errorXmlCode = "WebErrorCode1010";
                        break;
                    case WebExceptionStatus.ConnectFailure: //remote service point could not be contacted at the transport level.
                        errorXmlCode = "WebErrorCode1020";
                        break;
                    case WebExceptionStatus.ReceiveFailure: //failed to receive a complete response from the remote server.
                        errorXmlCode = "WebErrorCode1030";
                        break;
                    case WebExceptionStatus.SendFailure://failed to complete the sending of the request to the remote server.
                        errorXmlCode = "WebErrorCode1040";
                        break;
                    case WebExceptionStatus.PipelineFailure:
                        errorXmlCode = "WebErrorCode1050";
                        break;
                    case WebExceptionStatus.RequestCanceled://request was canceled, the Abort method was called, or an unclassifiable error occurred. Default for Status
                        errorXmlCode = "WebErrorCode1060";
                        break;
                    case WebExceptionStatus.ProtocolError://response received from the server was complete but indicated a protocol-level error. Result status codes between 400 and 499 produce this exception status.
                        errorXmlCode = "WebErrorCode1070";
                        break;
                    case WebExceptionStatus.ConnectionClosed:// connection was prematurely closed.
                        errorXmlCode = "WebErrorCode1080";
                        break;
                    case WebExceptionStatus.TrustFailure://server certificate could not be validated.
                        errorXmlCode = "WebErrorCode1090";
                        break;
                    case WebExceptionStatus.SecureChannelFailure:
                        errorXmlCode = "WebErrorCode1100";
                        break;
                    case WebExceptionStatus.ServerProtocolViolation://server response was not a valid HTTP response.
                        errorXmlCode = "WebErrorCode1110";
                        break;
                    case WebExceptionStatus.KeepAliveFailure://connection was closed while this request was in the Pending state.
                        errorXmlCode = "WebErrorCode1120";
                        break;
                    case WebExceptionStatus.Pending://internal system state that never occurs.
                        errorXmlCode = "WebErrorCode1130";
                        break;
                    case WebExceptionStatus.Timeout://request timed out.
                        errorXmlCode = "WebErrorCode1140";
                        break;
                    case WebExceptionStatus.ProxyNameResolutionFailure://name resolver service could not resolve the proxy host name.
                        errorXmlCode = "WebErrorCode1150";
                        break;
                    case WebExceptionStatus.UnknownError://exception of unknown type has occurred.
                        errorXmlCode = "WebErrorCode1160";
                        break;
                    case WebExceptionStatus.MessageLengthLimitExceeded://message length limit was exceeded.
                        errorXmlCode = "WebErrorCode1170";
                        break;
                    case WebExceptionStatus.CacheEntryNotFound://In response to a GET request, only-if-cached was specified in the Cache-Control header, but no appropriate cache entry existed or the cache itself did not exist.
                        errorXmlCode = "WebErrorCode1180";
                        break;
                    case WebExceptionStatus.RequestProhibitedByCachePolicy://request was not permitted by the cache policy.
                        errorXmlCode = "WebErrorCode1190";
                        break;
                    case WebExceptionStatus.RequestProhibitedByProxy://request was not permitted by the proxy.
                        errorXmlCode = "WebErrorCode1200";
                        break;
                    default:
                        errorXmlCode = "WebErrorCode1099";
                        break;
                }

                // For an HTTP error status the server may still send an XML body. If it parses, it
                // is forwarded as-is with hashCode added, so the server's own resultCode reaches
                // ShootNetworkResponse. Otherwise a synthetic exception XML with the mapped code
                // is used.
                if (webEx.Response != null)
                {
                    // The error response, its stream and its reader replace the locals, so the
                    // finally block closes them.
                    response = webEx.Response as HttpWebResponse;
                    stream = webEx.Response.GetResponseStream();
                    sr = new StreamReader(stream);
                    try
                    {
                        errorXmlBody = XDocument.Parse(sr.ReadToEnd());
                        errorXmlBody.Root.Add(new XElement("hashCode", requestID.ToString()));
                    }
                    catch (Exception ex)
                    {
                        AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] response is not XML form. {1}\n{2}", requestID, ex.Message, webEx.StackTrace));
                        // The parse failure is only logged. The caller receives the mapped web
                        // error code rather than a parse error.
                        errorXmlBody = AStoreXmlUtil.CreateExceptionXml(errorXmlCode, webEx.Message, webEx.Status.ToString(), requestID);
                    }
                }
                else
                {
                    errorXmlBody = AStoreXmlUtil.CreateExceptionXml(errorXmlCode, webEx.Message, webEx.Status.ToString(), requestID);
                }

               // Error answers take the same path as normal ones, so popups and the result-code
               // handling apply to them too.
               ShootNetworkResponse(requestID, errorXmlBody, (requestItem as AStoreXmlRequestItem).Callback, (requestItem as AStoreXmlRequestItem).State);
            }
            catch (Exception ex)
            {
                // Covers non-web failures, such as a body that is not XML or a root element that
                // ShootNetworkResponse does not recognise.
                string appEx = "ErrorCode1000";
                AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] Exception Occur {1}\n{2}", requestID, ex.Message, ex.StackTrace));

                XDocument errorXml = AStoreXmlUtil.CreateExceptionXml(appEx, ex.Message, "Exception", requestID);
                ShootNetworkResponse(requestID, errorXml, (requestItem as AStoreXmlRequestItem).Callback, (requestItem as AStoreXmlRequestItem).State);
            }
            finally
            {
                // The three objects are closed only when all three exist. When EndGetResponse
                // threw without a response, there is nothing to close.
                if (sr != null && stream != null && response != null)
                {
                    sr.Close();
                    stream.Close();
                    response.Close();
                }

                // Request, CancelRequest and Dispose touch the dictionary from other threads, so
                // removal happens under the same lock.
                lock (_requestDic)
                {
                    // The entry may already be gone when CancelRequest removed it before the
                    // aborted request completed.
                    if (_requestDic.ContainsKey(requestID))
                    {
                        string request = null;
                        // RequestParsing looks the request up in _requestDic, so it must run
                        // before Remove. Called after removal, it would return
                        // "RequestParsingFailed".
                        request = RequestParsing(requestID);
                        // The item's Request reference is cleared before removal, so the finished
                        // HttpWebRequest is no longer held by the item.
                        _requestDic[requestID].Request = null; 

                        _requestDic.Remove(requestID);
                        AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] [{0}] Response {1} : (waiting count -1 = {2})", requestID.ToString(), request, _requestDic.Count.ToString()));
                    }
                }
            }
        }

        #endregion Callback

        #region Public Function

        /// <summary>
        /// Raised by ShootSessionDisconnection when an answer carries result code "100". Handlers
        /// run on the thread-pool thread that completed the request. Dispose detaches every
        /// handler.
        /// </summary>
        public event EventHandler<EventArgs> SessionDisconnected;

        /// <summary>
        /// Rebuilds the address map for a server. Clearing first lets the method run again with
        /// another server, because Dictionary.Add throws on a duplicate key. Account, order and
        /// payment services use https, while most catalog browsing uses http. This method must run
        /// before any enum-based Request call.
        /// </summary>
        public void InitializeRequestUri(string serverAddress)
        {
            _serviceRequestDic.Clear();
            _currentServerDomain = serverAddress;

            //call
            _serviceRequestDic.Add(AStoreServiceRequest.storeCommonEx2, UriBuilder(_SECURE_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.storeCommonEx2));
            _serviceRequestDic.Add(AStoreServiceRequest.disclaimer, UriBuilder(_HTTP_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.disclaimer));
            _serviceRequestDic.Add(AStoreServiceRequest.termsNCondition, UriBuilder(_HTTP_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.termsNCondition));

            _serviceRequestDic.Add(AStoreServiceRequest.searchDeviceStyle, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.searchDeviceStyle));
            _serviceRequestDic.Add(AStoreServiceRequest.footerNationality, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.footerNationality));
            _serviceRequestDic.Add(AStoreServiceRequest.categoryList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryList));
            _serviceRequestDic.Add(AStoreServiceRequest.topProductList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.topProductList));

            // When Settings.Default.IsTesting is set, mainBanner is read from a fixed test host
            // and path instead of serverAddress.
            if (Settings.Default.IsTesting)
            {
                _serviceRequestDic.Add(AStoreServiceRequest.mainBanner, UriBuilder(_HTTP_PROTOCOL, "test.astore.example", "/temp/astore/xml/", AStoreServiceRequest.mainBanner));
            }
            else 
            {
                _serviceRequestDic.Add(AStoreServiceRequest.mainBanner, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainBanner));
            }

            
            _serviceRequestDic.Add(AStoreServiceRequest.mainNewProduct, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainNewProduct));
            _serviceRequestDic.Add(AStoreServiceRequest.mainFeatured, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainFeatured));

            _serviceRequestDic.Add(AStoreServiceRequest.bannerList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.bannerList));

            _serviceRequestDic.Add(AStoreServiceRequest.categoryProductList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductList)); 
            // subCategoryProductList reuses categoryProductList's address, and the two requests
            // differ only in args. RequestParsing therefore reports "categoryProductList" for
            // both, which matters for the popup exemption check in ShootNetworkResponse.
            _serviceRequestDic.Add(AStoreServiceRequest.subCategoryProductList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductList)); 

            _serviceRequestDic.Add(AStoreServiceRequest.categoryProductTop5List, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductTop5List));
            // The same sharing applies here: subCategoryProductTop5List is sent to
            // categoryProductTop5List.as.
            _serviceRequestDic.Add(AStoreServiceRequest.subCategoryProductTop5List, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductTop5List));

            _serviceRequestDic.Add(AStoreServiceRequest.mainNewProductSeeAll, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainNewProductSeeAll));
            _serviceRequestDic.Add(AStoreServiceRequest.mainFeaturedSeeAll, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainFeaturedSeeAll));

            _serviceRequestDic.Add(AStoreServiceRequest.productDetail, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productDetail));
            _serviceRequestDic.Add(AStoreServiceRequest.alsoBoughtProduct, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.alsoBoughtProduct));
            _serviceRequestDic.Add(AStoreServiceRequest.alsoBoughtProductPage, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.alsoBoughtProductPage));
            _serviceRequestDic.Add(AStoreServiceRequest.description, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.description));
            _serviceRequestDic.Add(AStoreServiceRequest.screenShot, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.screenShot));

            // The test flag also redirects screenMovie to the fixed test host and path.
            if (Settings.Default.IsTesting)
            {
                _serviceRequestDic.Add(AStoreServiceRequest.screenMovie, UriBuilder(_HTTP_PROTOCOL, "test.astore.example", "/temp/astore/xml/", AStoreServiceRequest.screenMovie));
            }
            else
            {
                _serviceRequestDic.Add(AStoreServiceRequest.screenMovie, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.screenMovie));
            }
                
            _serviceRequestDic.Add(AStoreServiceRequest.productCommentList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productCommentList));
            _serviceRequestDic.Add(AStoreServiceRequest.productEvent, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productEvent));

            _serviceRequestDic.Add(AStoreServiceRequest.searchQueryCompletion, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchQueryCompletion));
            _serviceRequestDic.Add(AStoreServiceRequest.searchResultIndexList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchResultIndexList));
            _serviceRequestDic.Add(AStoreServiceRequest.searchResultCategoryList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchResultCategoryList));

            _serviceRequestDic.Add(AStoreServiceRequest.recommendEmail, UriBuilder(_SECURE_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.recommendEmail));
            _serviceRequestDic.Add(AStoreServiceRequest.apiInfo, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.apiInfo));
            _serviceRequestDic.Add(AStoreServiceRequest.productListBySeller, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productListBySeller));

            // Download tickets are requested over https under the /order/ section.
            _serviceRequestDic.Add(AStoreServiceRequest.downLoad, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.downLoad));

            _serviceRequestDic.Add(AStoreServiceRequest.findEmailList, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.findEmailList));
            _serviceRequestDic.Add(AStoreServiceRequest.issuePassword, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.issuePassword));

            _serviceRequestDic.Add(AStoreServiceRequest.memberProfile, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.memberProfile));
            _serviceRequestDic.Add(AStoreServiceRequest.purchaseHistoryList, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchaseHistoryList));
            _serviceRequestDic.Add(AStoreServiceRequest.purchaseHistoryDetail, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchaseHistoryDetail));
            _serviceRequestDic.Add(AStoreServiceRequest.receiptInfo, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.receiptInfo));
            _serviceRequestDic.Add(AStoreServiceRequest.reportAnIssue, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.reportAnIssue));
            _serviceRequestDic.Add(AStoreServiceRequest.wishList, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.wishList));
            _serviceRequestDic.Add(AStoreServiceRequest.myCouponList, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.myCouponList));
            _serviceRequestDic.Add(AStoreServiceRequest.eligibleCouponList, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.eligibleCouponList));
            _serviceRequestDic.Add(AStoreServiceRequest.myQnaList, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.myQnaList));
            _serviceRequestDic.Add(AStoreServiceRequest.myQnaView, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.myQnaView));

            _serviceRequestDic.Add(AStoreServiceRequest.purchasePayment, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchasePayment));
            _serviceRequestDic.Add(AStoreServiceRequest.purchaseCompleteEx, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchaseCompleteEx));

            _serviceRequestDic.Add(AStoreServiceRequest.signUp, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.signUp));
            _serviceRequestDic.Add(AStoreServiceRequest.signUpSfc, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.signUpSfc));
            _serviceRequestDic.Add(AStoreServiceRequest.existID, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.existID));
            _serviceRequestDic.Add(AStoreServiceRequest.updateProfile, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.updateProfile));
            _serviceRequestDic.Add(AStoreServiceRequest.changePassword, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.changePassword));
            _serviceRequestDic.Add(AStoreServiceRequest.login, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.login));
            // logOut is registered with plain http, unlike login above.
            _serviceRequestDic.Add(AStoreServiceRequest.logOut, UriBuilder(_HTTP_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.logOut));
            _serviceRequestDic.Add(AStoreServiceRequest.ospSignUp, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.ospSignUp));

            _serviceRequestDic.Add(AStoreServiceRequest.myPhoneList, UriBuilder(_SECURE_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.myPhoneList));
            _serviceRequestDic.Add(AStoreServiceRequest.insertDevice, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.insertDevice));
            _serviceRequestDic.Add(AStoreServiceRequest.deleteDevice, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.deleteDevice));

            _serviceRequestDic.Add(AStoreServiceRequest.addWishItem, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.addWishItem));
            _serviceRequestDic.Add(AStoreServiceRequest.deleteWishItem, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.deleteWishItem));
            _serviceRequestDic.Add(AStoreServiceRequest.resetEasyBuySetting, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.resetEasyBuySetting));

            _serviceRequestDic.Add(AStoreServiceRequest.createProductComment, UriBuilder(_SECURE_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.createProductComment));
            _serviceRequestDic.Add(AStoreServiceRequest.updateProductComment, UriBuilder(_SECURE_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.updateProductComment));
            _serviceRequestDic.Add(AStoreServiceRequest.deleteProductComment, UriBuilder(_SECURE_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.deleteProductComment));
            _serviceRequestDic.Add(AStoreServiceRequest.ratingRegister, UriBuilder(_SECURE_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.ratingRegister));

            _serviceRequestDic.Add(AStoreServiceRequest.createCoupon, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.createCoupon));
            _serviceRequestDic.Add(AStoreServiceRequest.createIssue, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.createIssue));
            _serviceRequestDic.Add(AStoreServiceRequest.myQnaDelete, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.myQnaDelete));
            _serviceRequestDic.Add(AStoreServiceRequest.receiptEmailSend, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.receiptEmailSend));

            _serviceRequestDic.Add(AStoreServiceRequest.purchaseYn, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchaseYn));
            _serviceRequestDic.Add(AStoreServiceRequest.installEx, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.installEx));

            _serviceRequestDic.Add(AStoreServiceRequest.checkCashBalance, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.checkCashBalance));
            _serviceRequestDic.Add(AStoreServiceRequest.purchaseCyberCashComplete, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchaseCyberCashComplete));

            _serviceRequestDic.Add(AStoreServiceRequest.registerPPC, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.registerPPC));
            _serviceRequestDic.Add(AStoreServiceRequest.checkPrePaidCard, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.checkPrePaidCard));
            _serviceRequestDic.Add(AStoreServiceRequest.purchasePPCComplete, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchasePPCComplete));

            _serviceRequestDic.Add(AStoreServiceRequest.nameAuthSetting, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.nameAuthSetting));

            //etc
            _serviceRequestDic.Add(AStoreServiceRequest.notification, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.notification));
            AStoreLogger.Success(string.Format("[AStoreWebDataEngine] Initialize Server Address : {0}", serverAddress));
        }

        /// <summary>
        /// Convenience overload for callers with no state object. It passes null, so the callback's
        /// third argument is null.
        /// </summary>
        public int Request(AStoreServiceRequest serviceType, Action<int, XDocument, object> requestCallback, string args)
        {
            return Request(serviceType, requestCallback, args, null);
        }

        /// <summary>
        /// obj is handed back to requestCallback with the answer.
        /// </summary>
        public int Request(AStoreServiceRequest serviceType, Action<int, XDocument, object> requestCallback, string args, object obj)
        {
            int waitingNumber = 0;

            try
            {
                // The indexer throws KeyNotFoundException for a service not registered by
                // InitializeRequestUri. The outer catch turns that into -1.
                string request = String.Format("{0}{1}", _serviceRequestDic[serviceType], args);

                HttpWebRequest webRequest = null;
                // This sets the process-wide default policy for every HttpWebRequest, including
                // those made by the address-based overloads. The per-request CachePolicy below
                // overrides it for this request only.
                HttpWebRequest.DefaultCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.BypassCache);

                // GetUniqueRequest keeps creating requests until the hash code is not already a
                // pending ID.
                webRequest = GetUniqueRequest(request);

                // Catalog-type services may be answered from the HTTP cache for up to 30 minutes.
                // Everything else bypasses it, as chosen by ServiceCacheType.
                webRequest.CachePolicy = ServiceCacheType(serviceType);

                RequestHeaderModify(webRequest, HeaderValues.UserAgent, "QUAVILOR_EVVINOR");

                SetCookieContainer(webRequest);

                // The hash code is both the ID returned to the caller and the dictionary key.
                // WebRequestCallback recomputes it from the same request object.
                waitingNumber = webRequest.GetHashCode();
                AStoreXmlRequestItem item = new AStoreXmlRequestItem(webRequest, requestCallback);
                // The state object rides on the item and is passed back as the callback's third
                // argument.
                item.State = obj;
                try
                {
                    lock (_requestDic) { _requestDic.Add(waitingNumber, item); }
                }
                catch (Exception aEx)
                {
                    AStoreLogger.Error("[AStoreWebDataEngine] An exception has occurred while insert requestItem to _requestDic!", aEx);
                    waitingNumber = -1;
                }

                AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", serviceType.ToString(), waitingNumber.ToString(), _requestDic.Count.ToString()));
                // The request starts only after registration. An immediate completion therefore
                // still finds the entry that WebRequestCallback removes.
                webRequest.BeginGetResponse(new AsyncCallback(WebRequestCallback), item);
                AStoreLogger.Information(string.Format("[AStoreWebDataEngine] [{0}] Request Country : {1}, Server Protocol : {2}", waitingNumber, RequestCountryParsing(request), RequestProtocolParsing(request)));
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreWebDataEngine] Request Fault!! {0}", ex);

                waitingNumber = -1;
            }

            return waitingNumber;
        }

        /// <summary>
        /// For a callback that takes no caller object.
        /// </summary>
        public int Request(AStoreServiceRequest serviceType, Action<int, XDocument> requestCallback, string args)
        {
            return Request(serviceType, WithCallerObject(requestCallback), args, null);
        }

        /// <summary>
        /// For a callback that takes no caller object; args is not used by an address request.
        /// </summary>
        public int Request(string uri, Action<int, XDocument> requestCallback, string args = null)
        {
            return Request(uri, WithCallerObject(requestCallback), args);
        }

        /// <summary>
        /// For a callback that takes no caller object.
        /// </summary>
        public int RequestDrm(string uri, string uriBody, Action<int, XDocument> requestCallback)
        {
            return RequestDrm(uri, uriBody, WithCallerObject(requestCallback));
        }

        /// <summary>
        /// Wraps a two-argument callback in the three-argument shape, dropping the state object. A
        /// null callback stays null, so ShootNetworkResponse sees null and only logs. A lambda that
        /// captures requestCallback has a non-null Target, so wrapped callbacks pass the Target
        /// checks in ShootNetworkResponse.
        /// </summary>
        private static Action<int, XDocument, object> WithCallerObject(Action<int, XDocument> requestCallback)
        {
            if (requestCallback == null)
            {
                return null;
            }

            return (requestId, xDoc, obj) => requestCallback(requestId, xDoc);
        }

        /// <summary>
        /// Sends a GET request to a full address as given. No per-request cache policy is set, so
        /// HttpWebRequest.DefaultCachePolicy applies, and the enum-based overload sets that to
        /// BypassCache. No state is stored, so the callback's third argument is null. Returns the
        /// request ID, or -1 when the address is malformed or setup throws.
        /// </summary>
        public int Request(string uri, Action<int, XDocument, object> requestCallback, string args)
        {
            int waitingNumber = 0;

            try
            {
                HttpWebRequest webRequest = null;

                webRequest = GetUniqueRequest(uri);

                RequestHeaderModify(webRequest, HeaderValues.UserAgent, "QUAVILOR_EVVINOR");
                SetCookieContainer(webRequest);

                waitingNumber = webRequest.GetHashCode();
                AStoreXmlRequestItem item = new AStoreXmlRequestItem(webRequest, requestCallback);
                // A failure to add the entry here goes to the outer catch. The method then returns
                // -1 before the request is started.
                lock (_requestDic) { _requestDic.Add(waitingNumber, item); }

                AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", RequestProtocolParsing(uri), waitingNumber.ToString(), _requestDic.Count.ToString()));
                webRequest.BeginGetResponse(new AsyncCallback(WebRequestCallback), item);
                AStoreLogger.Information(string.Format("[AStoreWebDataEngine] [{0}] Request Country : {1}, Server Protocol : {2}", waitingNumber, RequestCountryParsing(uri), RequestProtocolParsing(uri)));
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreWebDataEngine] Request Fault!! {0}", ex);

                waitingNumber = -1;
            }

            return waitingNumber;
        }

        public int RequestWidgetCommon(AStoreServiceRequest serviceType, Action<int, XDocument, object> requestCallback)
        {
            int waitingNumber = 0;

            try
            {
                string request = string.Format("{0}{1}{2}{3}{4}", _HTTP_PROTOCOL, _IMG_DOMAIN, _COMMON, serviceType.ToString(), _FINISHXML);

                HttpWebRequest webRequest = null;

                webRequest = GetUniqueRequest(request);

                RequestHeaderModify(webRequest, HeaderValues.UserAgent, "QUAVILOR_EVVINOR");

                SetCookieContainer(webRequest);

                waitingNumber = webRequest.GetHashCode();
                AStoreXmlRequestItem item = new AStoreXmlRequestItem(webRequest, requestCallback);
                lock (_requestDic) { _requestDic.Add(waitingNumber, item); }

                AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", serviceType.ToString(), waitingNumber.ToString(), _requestDic.Count.ToString()));
                webRequest.BeginGetResponse(new AsyncCallback(WebRequestCallback), item);
                AStoreLogger.Information(string.Format("[AStoreWebDataEngine] [{0}] Request Country : {1}, Server Protocol : {2}", waitingNumber, RequestCountryParsing(request), RequestProtocolParsing(request)));

            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreWebDataEngine] RequestWidgetCommon Fault!! {0}", ex);

                waitingNumber = -1;
            }

            return waitingNumber;
        }

        /// <summary>
        /// resName is appended after "/common/" as-is, so it must include its own extension.
        /// RequestParsing later yields the part before the last dot. Names containing "strRes" are
        /// exempt from the error popup in ShootNetworkResponse.
        /// </summary>
        public int RequestLanguageResource(string resName, Action<int, XDocument, object> requestCallback)
        {
            int waitingNumber = 0;

            try
            {
                string request = string.Format("{0}{1}{2}{3}", _HTTP_PROTOCOL, _IMG_DOMAIN, _COMMON, resName);

                HttpWebRequest webRequest = null;

                webRequest = GetUniqueRequest(request);

                RequestHeaderModify(webRequest, HeaderValues.UserAgent, "QUAVILOR_EVVINOR");
                SetCookieContainer(webRequest);

                waitingNumber = webRequest.GetHashCode();
                AStoreXmlRequestItem item = new AStoreXmlRequestItem(webRequest, requestCallback);
                lock (_requestDic) { _requestDic.Add(waitingNumber, item); }

                AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", resName, waitingNumber.ToString(), _requestDic.Count.ToString()));
                webRequest.BeginGetResponse(new AsyncCallback(WebRequestCallback), item);
                AStoreLogger.Information(string.Format("[AStoreWebDataEngine] [{0}] Request Country : {1}, Server Protocol : {2}", waitingNumber, RequestCountryParsing(request), RequestProtocolParsing(request)));

            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreWebDataEngine] RequestLanguageResource Fault!! {0}", ex);

                waitingNumber = -1;
            }

            return waitingNumber;
        }

        /// <summary>
        /// Sends uriBody as a POST in two asynchronous steps. BeginGetRequestStream hands off to
        /// RequestDrm_Callback, which writes the body stored on the item and then starts the
        /// response, handled by WebRequestCallback. Returns the request ID, or -1 when setup
        /// throws.
        /// </summary>
        public int RequestDrm(string uri, string uriBody, Action<int, XDocument, object> requestCallback)
        {
            int waitingNumber = 0;
            
            try
            {
                HttpWebRequest webRequest = null;

                webRequest = GetUniqueRequest(uri);

                RequestHeaderModify(webRequest, HeaderValues.UserAgent, "QUAVILOR_EVVINOR");
                // The method must be POST before the request stream is requested, because
                // HttpWebRequest does not allow a body on GET.
                webRequest.Method = "POST";
                SetCookieContainer(webRequest);

                waitingNumber = webRequest.GetHashCode();
                // This constructor keeps uriBody on the item as Body, which RequestDrm_Callback
                // reads.
                AStoreXmlRequestItem item = new AStoreXmlRequestItem(webRequest, uriBody, requestCallback);

                lock (_requestDic) { _requestDic.Add(waitingNumber, item); }

                AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", RequestProtocolParsing(uri), waitingNumber.ToString(), _requestDic.Count.ToString()));

                AStoreLogger.Information(String.Format("[AStoreWebDataEngine] DRM Asynchronous start.\n{0}", uriBody));
                webRequest.BeginGetRequestStream(new AsyncCallback(RequestDrm_Callback), (object)item);

            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreWebDataEngine] RequestDrm Fault!! {0}", ex);

                waitingNumber = -1;
            }

            return waitingNumber;
        }


        /// <summary>
        /// Downloads a file with resume support. The length of any existing file at downPath is
        /// sent as the start of a Range header, and DownloadPackage_Callback appends the remaining
        /// bytes. Progress and the final status go to downCallback as (DownArgs, request ID).
        /// Unlike Request, an invalid address throws to the caller instead of returning -1.
        /// </summary>
        public int DownloadPackage(string downUri, string downPath, Action<DownArgs, int> downCallback)
        {
            HttpWebRequest webRequest = null;

            try
            {
                webRequest = GetUniqueRequest(downUri); 
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[AStoreWebDataEngine] Failed to Create unique Request!! {0}\n Uri : {1}", ex.Message.ToString(), downUri.ToString()));                
                // The original exception is kept as the inner exception, and the caller must
                // handle this throw.
                throw new Exception("Invalid downUri!",ex);
            }

            int waitingNumber = webRequest.GetHashCode();
            RequestHeaderModify(webRequest, HeaderValues.UserAgent, "QUAVILOR_EVVINOR");

            // The file's existence and length are read once here. DownloadPackage_Callback checks
            // the file again when the response arrives.
            FileInfo downFile = new FileInfo(downPath);
            AStoreDownRequestItem item = new AStoreDownRequestItem(webRequest, downCallback, downPath);
            lock (_requestDic) { _requestDic.Add(waitingNumber, (AStoreRequestItemBase)item); }

            AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] Download Request [{0}] : (waiting count +1 = {1})", waitingNumber.ToString(), _requestDic.Count.ToString()));
           
            long downFileLength;
            // With no file, the Range starts at 0 and asks for the whole file. With a 4096-byte
            // partial file, it starts at 4096 and asks for bytes 4096 onward.
            if (!downFile.Exists)
            {
                downFileLength = 0;
            }
            else
            {
                downFileLength = downFile.Length;
            }

            webRequest.AddRange((int)downFileLength);

            // The callback receives the same item, so it can find the target path and the progress
            // callback.
            webRequest.BeginGetResponse(new AsyncCallback(DownloadPackage_Callback), item);
            return waitingNumber;
        }

        /// <summary>
        /// Aborts a pending request and drops its entry. Abort makes the pending operation complete
        /// with WebException status RequestCanceled. XML callers then still receive a
        /// WebErrorCode1060 answer, and download callers receive a cancel status. An unknown ID,
        /// such as -1 or one that already finished, is only logged.
        /// </summary>
        public void CancelRequest(int requestID)
        {
            AStoreRequestItemBase requestItem = null;

            lock (_requestDic)
            {
                if (_requestDic.TryGetValue(requestID, out requestItem))
                {
                    // Abort runs inside the lock, so the entry cannot be removed by another thread
                    // between the lookup and the abort.
                    requestItem.Request.Abort();
                    _requestDic.Remove(requestID);
                    return;
                }
            }

            AStoreLogger.Error(string.Format("[AStoreWebDataEngine] Request iD {0} was not exist. So can't not Abort.", requestID));
        }

        /// <summary>
        /// Aborts every pending request, clears both maps and detaches all SessionDisconnected
        /// handlers. Exceptions during the abort loop are swallowed, so clearing still happens.
        /// After this, enum-based requests fail with -1 until InitializeRequestUri runs again.
        /// </summary>
        public void Dispose()
        {
            try
            {
                lock (_requestDic)
                {
                    foreach (KeyValuePair<int, AStoreRequestItemBase> pair in _requestDic)
                    {
                        pair.Value.Request.Abort();
                        pair.Value.Request = null;
                    }
                }
            }
            catch
            {
            }

            lock (_requestDic) { _requestDic.Clear(); }
            _serviceRequestDic.Clear();

            // Removing each delegate in the invocation list leaves the event with no handlers.
            if (SessionDisconnected != null)
            {
                foreach (Delegate handler in SessionDisconnected.GetInvocationList())
                {
                    SessionDisconnected -= (EventHandler<EventArgs>)handler;
                }
            }
        }
        #endregion Public Function

        #region Private Function

        /// <summary>
        /// Writes the download response to disk. With no local file, it creates one and takes the
        /// total size from ContentLength. If the file length equals ContentLength, it reports
        /// success at once. Otherwise it appends at the end of the file and takes the total from
        /// Content-Range. It then copies 1 KB chunks, reporting progress after each one. The final
        /// status is success only when the file reaches exactly 100 percent.
        /// </summary>
        private void DownloadPackage_Callback(IAsyncResult downloadResult)
        {
            AStoreDownRequestItem item = (AStoreDownRequestItem)downloadResult.AsyncState;

            HttpWebRequest webRequest = item.Request;
            string downPath = item.Path;

            int waitingNumber = webRequest.GetHashCode();

            HttpWebResponse response = null;
            Stream stream = null;
            FileInfo writeFileInfo = null;
            FileStream fileStream = null;
            int percentage = 0;
            DownArgs downArgs = new DownArgs(percentage, DownStatus.downloading);
            long totalLength = 0;

            try
            {
                // EndGetResponse throws WebException for network failures, cancellation and HTTP
                // errors such as 416. These are handled in the WebException catch.
                response = webRequest.EndGetResponse(downloadResult) as HttpWebResponse;

                if (response == null)
                {
                    throw new Exception("request.EndGetResponse(downloadResult) is NULL!");
                }

                stream = response.GetResponseStream();

                writeFileInfo = new FileInfo(downPath);

                if (!writeFileInfo.Exists)
                {
                    fileStream = new FileStream(downPath, FileMode.Create);
                    // For a fresh file, ContentLength is the whole file size and becomes the total
                    // for percentage math.
                    totalLength = (int)response.ContentLength;
                }
                else if (writeFileInfo.Length == response.ContentLength)
                {
                    // The local file is treated as complete. Success is reported without reading
                    // the body, and the streams are closed.
                    percentage = 100;
                    downArgs = new DownArgs(percentage, DownStatus.success);

                    //UI callback
                    ShootNetworkDownResponse(waitingNumber, downArgs, item.Callback);

                    stream.Close();
                    response.Close();
                    return;
                }
                else
                {
                    // Opening and seeking to the current end means the received bytes are appended
                    // after the part already on disk.
                    fileStream = new FileStream(downPath, FileMode.Open);
                    fileStream.Seek(writeFileInfo.Length, SeekOrigin.Begin);

                    // Content-Range has the form "bytes start-end/total". Splitting on '/' takes
                    // the total: "bytes 4096-10239/10240" gives 10240.
                    string[] range = response.Headers.GetValues("Content-Range");

                    string[] totalSizeSplite = range[0].Split('/');
                    totalLength = int.Parse(totalSizeSplite[1]);
                }

                // Each chunk fires a progress callback. ShootNetworkDownResponse calls it directly
                // on this thread-pool thread, not on the dispatcher.
                int writeSize = 1024;

                while (true)
                {
                    int readSize = 0;
                    byte[] buffer = new byte[writeSize];

                    readSize = stream.Read(buffer, 0, writeSize);

                    if (readSize <= 0)
                    {
                        break;
                    }

                    fileStream.Write(buffer, 0, readSize);

                    // File length includes bytes from earlier sessions, so a resumed download
                    // starts at its existing percentage. With a 4096-byte file and a total of
                    // 10240, writing one 1024-byte chunk gives 5120 * 100 / 10240 = 50.
                    percentage = (int)((fileStream.Length * 100) / totalLength);
                    downArgs = new DownArgs(percentage, DownStatus.downloading);

                    //UI callback
                    ShootNetworkDownResponse(waitingNumber, downArgs, item.Callback);
                }

                percentage = (int)((fileStream.Length * 100) / totalLength);

                // Only exactly 100 counts as success. A stream that ends early reports error with
                // the reached percentage, and the partial file stays on disk for a later resume.
                if (percentage == 100)
                {
                    fileStream.Close();

                    downArgs = new DownArgs(percentage, DownStatus.success);
                    ShootNetworkDownResponse(waitingNumber, downArgs, item.Callback);
                }
                else
                {
                    fileStream.Close();
                    AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Download response was overed at {1} percentage.", waitingNumber, percentage));
                    downArgs = new DownArgs(percentage, DownStatus.error);
                    ShootNetworkDownResponse(waitingNumber, downArgs, item.Callback);
                }

                stream.Close();
                response.Close();
            }
            catch (WebException webEx)
            {
                switch (webEx.Status)
                {
                    // RequestCanceled is what CancelRequest's Abort produces. The caller gets a
                    // cancel status, and any partial file is kept.
                    case WebExceptionStatus.RequestCanceled:
                        if (fileStream != null)
                        {
                            // The percentage reflects what was written before the abort.
                            percentage = (int)((fileStream.Length * 100) / totalLength);
                            downArgs = new DownArgs(percentage, DownStatus.cancel);

                            AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Request was canceled. {1}\n downPath: {2}", waitingNumber, webEx.Message, downPath));
                            
                            fileStream.Close();
                            try
                            {
                                webRequest.GetResponse().Close();
                            }
                            catch (Exception closeEx)
                            {
                                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response close failed. {1}", waitingNumber, closeEx.Message));
                            }
                            stream.Close();
                            response.Close();
                        }
                        else
                        {
                            // Cancelled before the file was opened, so nothing was written and the
                            // percentage is reported as 0.
                            percentage = 0;
                            downArgs = new DownArgs(percentage, DownStatus.cancel);
                            AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Request was canceled and doesn't write. {1}\n downPath: {2}", waitingNumber, webEx.Message, downPath));
                        }
                        break;

                    case WebExceptionStatus.ProtocolError:
                        // HTTP 416 means the requested range cannot be satisfied, for example when
                        // the start offset lies at or past the end of the server's file. Deleting
                        // the local file makes the next DownloadPackage call start from zero. The
                        // check relies on the status number appearing in the exception message.
                        if (webEx.Message.Contains("416"))
                        {
                            try
                            {
                                //  invalid zip pakage delete

                                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Delete local data {1}.", waitingNumber, downPath));
                                if (!AStoreLocalDataEngineUtil.DeleteFile(downPath))
                                    AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Failed to remove invalid package file - {1}", waitingNumber, downPath));
                            }
                            catch (Exception exe)
                            {
                                AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] File Delete Excetpion Occur. {1}.", waitingNumber, exe.Message));
                            }
                        }

                        // percentage still holds the last value computed before the failure, or 0
                        // if no chunk was written.
                        downArgs = new DownArgs(percentage, DownStatus.error);
                        AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] protocolError {1}.", waitingNumber, webEx.Message));
                        break;
                    case WebExceptionStatus.NameResolutionFailure:
                        downArgs = new DownArgs(percentage, DownStatus.error);
                        AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] NameResolutionFailure {1}.", waitingNumber, webEx.Message));
                        break;
                    case WebExceptionStatus.ConnectionClosed:
                        downArgs = new DownArgs(percentage, DownStatus.error);
                        AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] ConnectionClosed {1}.", waitingNumber, webEx.Message));
                        break;
                    default:
                        // Both branches report error at 0 percent. They differ only in the log
                        // text, depending on whether writing had started.
                        if (fileStream == null)
                        {
                            AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] Response wasn't received. {1}\ndownPath : {2}", waitingNumber, webEx.Message, downPath));
                            percentage = 0;
                            downArgs = new DownArgs(percentage, DownStatus.error);
                        }
                        else
                        {
                            AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] WebException occur {1}", waitingNumber, webEx.Message.ToString()));
                            percentage = 0;
                            downArgs = new DownArgs(percentage, DownStatus.error);
                        }
                        break;
                }
                // One final callback is sent for every WebException case. Because the status is
                // not downloading, ShootNetworkDownResponse also removes the entry.
                ShootNetworkDownResponse(waitingNumber, downArgs, item.Callback);
            }
            catch (Exception ex)
            {
                // Other failures also end as error at 0 percent, such as an unreadable
                // Content-Range, a file I/O error or a null response.
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Exception Occur!! {1}\n{2}", waitingNumber, ex.Message.ToString(), ex.StackTrace));
                percentage = 0;
                downArgs = new DownArgs(percentage, DownStatus.error);
                
                // The item comes from the async state, so this guard only skips the callback when
                // no callback was supplied.
                if (item != null && item.Callback != null)
                {
                    ShootNetworkDownResponse(waitingNumber, downArgs, item.Callback);
                }
            }
        }

        /// <summary>
        /// Forwards download progress to the caller. The entry is removed from _requestDic on any
        /// final status (success, cancel or error), detected by comparing the status name with
        /// "downloading". The callback is invoked directly on the calling thread without a null
        /// check, so downCallback must not be null.
        /// </summary>
        private void ShootNetworkDownResponse(int requestID, DownArgs downArgs, Action<DownArgs, int> callback)
        {
            string status = downArgs.status.ToString();

            if (status != "downloading")
            {
                // After CancelRequest has already removed the entry, Remove finds no key and
                // returns false without throwing.
                lock (_requestDic) { _requestDic.Remove(requestID); }
                AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] Download Response [{0}] : (waiting count -1 = {1})", requestID.ToString(), _requestDic.Count.ToString()));
            }

            callback(downArgs, requestID);
        }

        #region WebRequest

        /// <summary>
        /// Hash codes of live objects can repeat, and a repeated value would clash with a pending
        /// key. The loop creates fresh request objects until one has a hash code that is not in
        /// _requestDic. WebRequest.Create throws for a malformed address or an unsupported scheme,
        /// and that exception propagates to the caller.
        /// </summary>
        private HttpWebRequest GetUniqueRequest(string requestUri)
        {
            HttpWebRequest webRequest;

            while (true)
            {
                webRequest = (HttpWebRequest)WebRequest.Create(requestUri);

                int waitingNumber = webRequest.GetHashCode();

                bool exists;
                lock (_requestDic) { exists = _requestDic.ContainsKey(waitingNumber); }

                if (!exists)
                {
                    break;
                }

                AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] {0} was already existed key. Retry create Key.", waitingNumber.ToString()));
            }

            return webRequest;
        }


        /// <summary>
        /// Derives a service name from a pending request's path for log lines and the popup
        /// exemptions. AbsolutePath is split on '/' and '.', and the second-to-last part is taken.
        /// For example, "/member/login.as" splits into "", "member", "login", "as" and gives
        /// "login". For an ID no longer in the dictionary, the lookup yields null, the access
        /// throws, and "RequestParsingFailed" is returned.
        /// </summary>
        private string RequestParsing(int requestID)
        {
            try
            {
                AStoreRequestItemBase requestItem;
                lock (_requestDic) { _requestDic.TryGetValue(requestID, out requestItem); }
                HttpWebRequest requestUri = requestItem.Request;

                string absoluteUri = requestUri.Address.AbsolutePath;

                string[] splitUri = absoluteUri.Split('?');
                string[] splitRequest = splitUri[0].Split(new char[] { '/', '.' });

                return splitRequest[splitRequest.Length - 2];
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(String.Format("[WebDataEngine] [{0}] RequestParsing Failed!! {1}\n{2}", requestID, ex.Message, ex.StackTrace));
                return "RequestParsingFailed";
            }
        }

        /// <summary>
        /// Delivers a parsed answer according to its root element. A "response" root gets its
        /// result attribute copied into a resultCode child and is delivered at once. Each listed
        /// root is logged and delivered when the callback has a target. A "result" root goes on to
        /// the popup and result-code checks below. Any other root throws AStoreCloseException,
        /// which WebRequestCallback turns into an ErrorCode1000 answer.
        /// </summary>
        private void ShootNetworkResponse(int requestID, XDocument xDoc, Action<int, XDocument, object> callback, object obj)
        {
            // A null callback happens when a caller passed null, including through
            // WithCallerObject. The answer is then only logged.
            if (callback == null)
            {
                AStoreLogger.Warning("[AStoreWebDataEngine] Request Dictionary has matched Response Callback, but it is null.");
                return;
            }

            string request = string.Empty;
            // Both values are read before the switch. For a "response" root, the resultCode child
            // is only added in its case below.
            string resultMsg = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultMsg");
            string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
            
            switch (xDoc.Root.Name.LocalName)
            {
                case "result":  // login, signup
                    break;

                case "response":// other's
                    // Copying the attribute into a resultCode child lets callbacks read the code
                    // the same way for every root shape.
                    xDoc.Root.Add(new XElement("resultCode", xDoc.Root.Attribute("result").Value));
                    // BeginInvoke queues the call on the UI thread, so the callback runs after
                    // this method has returned.
                    Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc, obj);
                    return;

                case "purchaseYn":
                case "purchaseComplete":
                case "purchaseProductDetail":
                case "logOut":
                case "login":
                case "signUp":
                case "issuePassword":
                case "findEmailList":
                case "deviceList":
                case "receiptInfo":
                case "resetEasyBuySetting":
                case "commonError":
                case "cyberCashBalanceResponse":
                case "ppcBalanceResponse":
                case "checkPPCResponse":
                case "signUpSfc":
                    AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] {1} resultCode is {2} \nresultMsg: {3}", requestID, xDoc.Root.Name.LocalName, resultCode, resultMsg));

                    // A null Target means a static method, and such callbacks are not invoked for
                    // these roots.
                    if (callback.Target != null)
                    {
                        AStoreLogger.Information(string.Format("[AStoreWebDataEngine] Callback Target[{0}]", callback.Target.ToString()));
                        Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc, obj);
                    }

                    return;

                default:
                    AStoreLogger.Error("[AStoreWebDataEngine] Cannot parsing the response xml");
                    throw new AStoreCloseException("Cannot parsing the response xml. Please restart this widget.");
            }

            #region Error MessageBox

            // Any code other than "0" is logged. It also opens a network-error popup unless the
            // service name is in the list below. Those listed requests get no popup, and their
            // callbacks see the code in the XML.
            if (resultCode != "0")
            {
                request = RequestParsing(requestID);
                AStoreLogger.Error(string.Format("[AStoreWebDataEngine] [{0}] {1} resultCode is {2} \nresultMsg: {3}", requestID, request, resultCode, resultMsg));

                // not show error popup
                if (request != AStoreServiceRequest.insertDevice.ToString() &&
                    request != AStoreServiceRequest.deleteDevice.ToString() &&
                    request != AStoreServiceRequest.myPhoneList.ToString() &&
                    request != AStoreServiceRequest.createCoupon.ToString() &&
                    request != AStoreServiceRequest.changePassword.ToString() &&
                    request != AStoreServiceRequest.findEmailList.ToString() &&
                    request != AStoreServiceRequest.nameAuthSetting.ToString() &&
                    request != AStoreServiceRequest.issuePassword.ToString() &&
                    request != AStoreServiceRequest.deleteWishItem.ToString() &&
                    request != AStoreServiceRequest.login.ToString() &&
                    request != AStoreServiceRequest.memberProfile.ToString() &&
                    request != AStoreServiceRequest.updateProfile.ToString() &&
                    request != AStoreServiceRequest.ospSignUp.ToString() &&
                    request != AStoreServiceRequest.purchaseCompleteEx.ToString() &&
                    request != AStoreServiceRequest.addWishItem.ToString() &&
                    request != AStoreServiceRequest.installEx.ToString() &&
                    request != AStoreServiceRequest.createProductComment.ToString() &&
                    request != AStoreServiceRequest.updateProductComment.ToString() &&
                    request != AStoreServiceRequest.ratingRegister.ToString() && 

                    request != AStoreServiceRequest.storeCommonEx2.ToString() && 
                    !request.Contains("strRes") && 
                    request != AStoreServiceRequest.countryList.ToString() &&

                    request != AStoreServiceRequest.registerPPC.ToString() && 
                    request != AStoreServiceRequest.checkCashBalance.ToString() && 
                    request != AStoreServiceRequest.checkPrePaidCard.ToString())
                {
                    // The popup request is made from the thread that completed the response and
                    // carries the result code as its argument.
                    AStoreStatic.AStoreManagerRef.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                }
            }

            #endregion Error MessageBox

            //100 => SESSION Disconnected
            if (resultCode == "100")
            {
                // The answer is still delivered first, with a hashCode child. The exception thrown
                // after it makes WebRequestCallback raise SessionDisconnected.
                AStoreLogger.Warning("[AStoreWebDataEngine] result code : session disconnected");
                AStoreLogger.Information(string.Format("[AStoreWebDataEngine]\n{0}", xDoc.Document.ToString()));
                request = RequestParsing(requestID);

                xDoc.Root.Add(new XElement("hashCode", requestID.ToString()));
                Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc, obj); 
                throw new AStoreSessionException("session disconnected.");
            }
            else
            {
                request = RequestParsing(requestID);

                // The normal path: the answer is delivered to any instance or closure callback.
                if (callback.Target != null)
                {
                    AStoreLogger.Information(string.Format("[AStoreWebDataEngine] Callback Target[{0}]", callback.Target.ToString()));
                    Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc, obj);
                    return;
                }

                // Static callbacks are delivered only for these three request names. For any other
                // name, a static callback receives nothing.
                if (request == AStoreServiceRequest.rightIssueRequest.ToString() || request == AStoreServiceRequest.rightDownload.ToString() || request == AStoreServiceRequest.normalAppRIRequest.ToString())
                {
                    // answer DRM Ticket 
                    AStoreLogger.Information(string.Format("[AStoreWebDataEngine] Response of DRM request has been received! Request : {0}", request));
                    Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc, obj);
                    return;
                }
            }
        }

        /// <summary>
        /// The handler list is copied to a local first. A handler removed concurrently, for example
        /// by Dispose, then cannot leave a null reference between the check and the call.
        /// </summary>
        private void ShootSessionDisconnection()
        {
            EventHandler<EventArgs> itl = SessionDisconnected;

            if (itl != null)
            {
                itl(this, new EventArgs());
            }
        }

        private string UriBuilder(string protocol, string serverAddress, string serviceType, AStoreServiceRequest requestType)
        {
            return string.Format("{0}{1}{2}{3}{4}", protocol, serverAddress, serviceType, requestType.ToString(), _FINISH);
        }

        /// <summary>
        /// 현재 사용하지 않음.
        /// </summary>
        private bool ValidUrlCheck(string URI)
        {
            return true;
        }

        /// <summary>
        /// Sets one header through the typed HttpWebRequest property for it, since headers such as
        /// User-Agent cannot be set through the Headers collection. A bad value, such as an
        /// unparsable length, date or boolean, is caught and logged, leaving that header unchanged.
        /// For AddRange, unparsable text becomes 0 and asks for the whole resource. The same
        /// request is returned.
        /// </summary>
        private HttpWebRequest RequestHeaderModify(HttpWebRequest request, HeaderValues headerType, string headerSetValue)
        {
            try
            {
                // If you want new header string, plz refer to HTTP Header reference manual.[http://www.w3.org/Protocols/rfc2616/rfc2616-sec14.html]
                int value;
                switch (headerType)
                {
                    case HeaderValues.Accept:
                        request.Accept = headerSetValue;
                        break;
                    case HeaderValues.AddRange:
                        int.TryParse(headerSetValue, out value);
                        request.AddRange(value);
                        break;
                    case HeaderValues.Connection:
                        request.Connection = headerSetValue;
                        break;
                    case HeaderValues.ContentLength:
                        request.ContentLength = long.Parse(headerSetValue);
                        break;
                    case HeaderValues.ContentType:
                        request.ContentType = headerSetValue;
                        break;
                    case HeaderValues.Expect:
                        request.Expect = headerSetValue;
                        break;
                    case HeaderValues.IfModifiedSince:
                        request.IfModifiedSince = DateTime.Parse(headerSetValue);
                        break;
                    case HeaderValues.Referer:
                        request.Referer = headerSetValue;
                        break;
                    case HeaderValues.TransferEncoding:
                        request.TransferEncoding = headerSetValue;
                        break;
                    case HeaderValues.UserAgent:
                        request.UserAgent = headerSetValue;
                        break;
                    case HeaderValues.KeepAlive:
                        request.KeepAlive = bool.Parse(headerSetValue);
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                // The log uses the request's address to show where the failed header was meant to
                // go.
                AStoreLogger.Error(string.Format("[AStoreWebDataEngine] RequestHeaderModify exception Occur. \n Request Country : {0}, Request Protocol : {1}, HeaderType: {2}, SetValue : {3}",
                    RequestCountryParsing(request.Address.ToString()),
                    RequestProtocolParsing(request.Address.ToString()),
                    headerType,
                    headerSetValue));
            }

            return request;
        }


        private string RequestCountryParsing(string uri)
        {
            char[] chrDevider = { '/', ':', '-', '?' };
            string[] temp = uri.Split(chrDevider, StringSplitOptions.RemoveEmptyEntries);

            if (temp[1].Contains("img"))
            {
                uri = "img";
            }
            else
            {
                uri = temp[1];
            }

            return uri;
        }

        private string RequestProtocolParsing(string uri)
        {
            char[] chrDevider = { '/', ':', '-', '?' };
            string[] temp = uri.Split(chrDevider);

            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].Contains(_FINISH))
                {
                    uri = temp[i];
                    return uri;
                }
                else if (temp[i].Contains(_FINISHXML))
                {
                    uri = temp[i];
                    return uri;
                }
            }

            return uri;
        }

        /// <summary>
        /// Despite its name, noCachePolicy is the one that allows cached answers. It accepts a
        /// response up to 30 minutes old, or up to 30 minutes past its expiry, for the catalog,
        /// search and banner services listed. Every other service, and any unlisted value, gets
        /// BypassCache and always goes to the server.
        /// </summary>
        private System.Net.Cache.HttpRequestCachePolicy ServiceCacheType(AStoreServiceRequest serviceType)
        {
            TimeSpan ts1 = new TimeSpan(30 * TimeSpan.TicksPerMinute);  // 30min
            TimeSpan ts2 = new TimeSpan(30 * TimeSpan.TicksPerMinute);  // 30min

            System.Net.Cache.HttpRequestCachePolicy cachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.BypassCache);

            System.Net.Cache.HttpRequestCachePolicy noCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpCacheAgeControl.MaxAgeAndMaxStale, ts1, ts2);
            
            switch (serviceType)
            {
                case AStoreServiceRequest.searchDeviceStyle:
                    return noCachePolicy;
                case AStoreServiceRequest.categoryList:
                    return noCachePolicy;
                case AStoreServiceRequest.topProductList:
                    return noCachePolicy;
                case AStoreServiceRequest.categoryProductList:
                    return noCachePolicy;
                case AStoreServiceRequest.subCategoryProductList:
                    return noCachePolicy;
                case AStoreServiceRequest.categoryProductTop5List:
                    return noCachePolicy;
                case AStoreServiceRequest.subCategoryProductTop5List:
                    return noCachePolicy;
                case AStoreServiceRequest.productListBySeller:
                    return noCachePolicy;
                case AStoreServiceRequest.alsoBoughtProduct:
                    return noCachePolicy;
                case AStoreServiceRequest.alsoBoughtProductPage:
                    return noCachePolicy;
                case AStoreServiceRequest.description:
                    return noCachePolicy;
                case AStoreServiceRequest.screenShot:
                    return noCachePolicy;
                case AStoreServiceRequest.screenMovie:
                    return noCachePolicy;
                case AStoreServiceRequest.searchQueryCompletion:
                    return noCachePolicy;
                case AStoreServiceRequest.searchResultIndexList:
                    return noCachePolicy;
                case AStoreServiceRequest.searchResultCategoryList:
                    return noCachePolicy;
                case AStoreServiceRequest.apiInfo:
                    return noCachePolicy;
                case AStoreServiceRequest.bannerList:
                    return noCachePolicy;
                default:
                    return cachePolicy;
            }
        }

        #endregion WebRequest

        /// <summary>
        /// Returns the last address given to InitializeRequestUri, or null before the first call.
        /// </summary>
        public string CurrentServerDomain
        {
            get { return _currentServerDomain; }
        }

        public CookieCollection Cookies
        {
            get { return _cookieCon.GetCookies(new Uri(string.Format("{0}{1}", _HTTP_PROTOCOL, _currentServerDomain))); }
        }

        /// <summary>
        /// Scans every cookie and keeps overwriting on each match, so the last cookie named
        /// JSESSIONID is returned. Returns null when there is none.
        /// </summary>
        public Cookie SessionCookie
        {
            get
            {
                Cookie sessionCookie = null;
                foreach (Cookie tempCookie in Cookies)
                {
                    if (tempCookie.Name.Equals("JSESSIONID"))
                    {
                        sessionCookie = tempCookie;
                    }
                }

                return sessionCookie;
            }
        } 

        /// <summary>
        /// Assigning the same container to each request makes cookies set by any answer available
        /// to every later request that also gets it.
        /// </summary>
        private void SetCookieContainer(HttpWebRequest webRequest)
        {
            webRequest.CookieContainer = _cookieCon;
        }
        #endregion Private Function
    }
}
