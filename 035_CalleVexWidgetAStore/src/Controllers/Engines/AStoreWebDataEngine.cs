/*
 * Sends HTTP requests for XML data through WPF XmlDataProvider objects and routes each response
 * back to the callback that asked for it. InitializeRequestUri fills a table of base URLs for each
 * service kind from a server address, and it must run before Request. RequestWidgetCommon and
 * RequestLanguageResource build their URLs from constants instead. Each request creates a fresh
 * provider, and that provider's hash code becomes both the request ID and the key under which its
 * callback waits in the pending table. When the provider raises DataChanged, the handler parses
 * the document, tags it with the ID and dispatches it by root element name; failures instead
 * become callback calls, NetworkError or SessionDisconnected, and the pending entry is dropped in
 * every case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Windows.Data;
using System.Xml.Linq;

using CalleVex.Widget.AStore.Controllers.Utils;

namespace CalleVex.Widget.AStore.Controllers.Engines
{
    internal sealed class AStoreWebDataEngine
    {
        #region [ Constants ]

        /// <summary>
        /// Plain and secure schemes chosen per service in InitializeRequestUri: order and most
        /// member endpoints use https, while catalog listings use http.
        /// </summary>
        const string _HTTP_PROTOCOL = "http://";
        const string _SECURE_PROTOCOL = "https://";
        const string _COMMON = "/common/";
        const string _PRODUCT = "/product/";
        const string _MEMBER = "/member/";
        const string _ORDER = "/order/";
        /// <summary>
        /// Suffix that ends every server endpoint built by UriBuilder; the WebException handler
        /// matches sources by names ending in it, such as login.as.
        /// </summary>
        const string _FINISH = ".as";

        /// <summary>
        /// Suffix for the static files RequestWidgetCommon fetches from the image host.
        /// </summary>
        const string _FINISHXML = ".xml";

        /// <summary>
        /// Host for RequestWidgetCommon and RequestLanguageResource, so those requests do not
        /// depend on the address given to InitializeRequestUri.
        /// </summary>
        const string _IMG_DOMAIN = "img.appstore.example";

        /// <summary>
        /// Message carried by the close exceptions thrown when a response has no pending entry, or
        /// has neither a document nor a web error; subscribers receive it through NetworkError.
        /// </summary>
        const string _UNKNOWN_ERROR = "Unknown response error. Please restart widget.";

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Base URL for each service kind, filled by InitializeRequestUri and emptied by Dispose;
        /// Request reads it and appends its arguments.
        /// </summary>
        Dictionary<AStoreServiceRequest, String> _serviceRequestDic
            = new Dictionary<AStoreServiceRequest, string>();

        /// <summary>
        /// Pending requests keyed by provider hash code. That key is also the ID returned to
        /// callers and passed back as the first callback argument. Entries are added by the three
        /// request methods and removed in the DataChanged handler's finally block or by Dispose.
        /// </summary>
        Dictionary<int, AStoreRequestItem> _requestDic
            = new Dictionary<int, AStoreRequestItem>();

        #endregion

        #region [ Events ]

        /// <summary>
        /// Raised for web failures on endpoints with no special handling, for unrecognised response
        /// roots and for other close errors; the affected request's callback is not called in these
        /// cases.
        /// </summary>
        public event EventHandler<AStoreNetworkErrorArgs> NetworkError;

        /// <summary>
        /// Raised when a result response carries resultCode 100; the callback of that request is
        /// not called.
        /// </summary>
        public event EventHandler<EventArgs> SessionDisconnected;

        #endregion
        
        #region [ Constructor & Destructor ]

        public AStoreWebDataEngine()
        {
            AStoreLogger.Information("AStoreWebDataEngine is created.");
        }

        /// <summary>
        /// Only logs; detaching handlers and dropping callbacks is done in Dispose, not here.
        /// </summary>
        ~AStoreWebDataEngine()
        {
            AStoreLogger.Information("AStoreWebDataEngine is destroyed.");
        }

        #endregion

        #region [ Event Handlers ]

        /// <summary>
        /// Runs once per request, when the provider finishes loading or fails. It turns the outcome
        /// into exactly one of: a callback with a parsed document, a callback with a null or
        /// ID-only document, an event, or a log entry. Whatever the outcome, it then detaches
        /// itself and removes the request's entry.
        /// </summary>
        private void xmlDataProvider_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider xmlDataProvider = sender as XmlDataProvider;
            
            // Same key the request methods stored: the provider's hash code, which
            // GetUniqueXmlDataProvider kept unique among pending entries.
            int requestHashCode = xmlDataProvider.GetHashCode();
            AStoreRequestItem requestItem = null; 

            try
            {
                if (_requestDic.TryGetValue(requestHashCode, out requestItem))
                {
                    if (xmlDataProvider.Document != null)
                    {
                        // The provider holds a System.Xml document; reparsing its OuterXml gives
                        // an independent XDocument that callbacks can query with LINQ to XML.
                        XDocument xDoc = XDocument.Parse(xmlDataProvider.Document.OuterXml);
                        AStoreLogger.Success(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : XML Vaild. Do response callback.", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));
                        
                        // The ID is appended as the last child of the root so a callback can match
                        // the document to its request; for ID 4617 the root gains
                        // <hashCode>4617</hashCode>.
                        xDoc.Root.Add(new XElement("hashCode", requestHashCode.ToString()));

                        AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : ShootNetworkResponse.", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));

                        // Can throw AStoreSessionException or AStoreCloseException, both caught
                        // below; the callback also runs inside this try, so exceptions it raises
                        // reach the same catch blocks.
                        ShootNetworkResponse(requestHashCode, xDoc, requestItem.Callback);
                    }
                    else
                    {
                        // A null document means the load failed. A WebException is rethrown so the
                        // catch block below can decide, by endpoint, whether the caller gets a
                        // callback or only the NetworkError event.
                        WebException webException = xmlDataProvider.Error as WebException;
                        if (webException != null)
                        {
                            AStoreLogger.Failure(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Throw web exception [{2}] - {3}\n{4}", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString, webException.Status.ToString(), webException.Message, webException.StackTrace));
                            throw webException;
                        }
                        else
                        {
                            AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Unknown ERROR(Not web exception but xmlDataProvider.Document is null.) Throw close exception", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));
                            throw new AStoreCloseException(_UNKNOWN_ERROR);
                        }
                    }
                }
                else
                {
                    // The provider has no pending entry, so there is no callback to answer; this
                    // is reported as a close error.
                    AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Request dictionary ERROR(There is no matched response callback.) Throw close exception", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));
                    throw new AStoreCloseException(_UNKNOWN_ERROR);
                }
            }
            catch (WebException e1)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Catch the WebException!!", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));

                if (xmlDataProvider.Source.ToString().Contains(@"login.as")
                    || xmlDataProvider.Source.ToString().Contains(@"signUp.as")
                    || xmlDataProvider.Source.ToString().Contains(@"ospSignUp.as")
                    || xmlDataProvider.Source.ToString().Contains(@"createIssue.as")
                    || xmlDataProvider.Source.ToString().Contains(@"changePassword.as")
                    || xmlDataProvider.Source.ToString().Contains(@"updateProfile.as")
                    || xmlDataProvider.Source.ToString().Contains(@"changePassword.as")
                    || xmlDataProvider.Source.ToString().Contains(@"ProductComment.as")
                    || xmlDataProvider.Source.ToString().Contains(@"CommentList.as")
                    || xmlDataProvider.Source.ToString().Contains(@"ratingRegister.as")
                    || xmlDataProvider.Source.ToString().Contains(AStoreServiceRequest.checkCashBalance.ToString()))
                {
                    requestItem.Callback.Invoke(requestHashCode, null);
                }
                else if (xmlDataProvider.Source.ToString().Contains(@"purchaseComplete.as")
                    || xmlDataProvider.Source.ToString().Contains(AStoreServiceRequest.purchaseCyberCashComplete.ToString())
                    || xmlDataProvider.Source.ToString().Contains(@"downLoad.as")
                    || xmlDataProvider.Source.ToString().Contains(@"install.as")
                    || xmlDataProvider.Source.ToString().Contains(@"download.staging.example"))
                {
                    XDocument xDoc = new XDocument();
                    xDoc.Add(new XElement("hashCode", requestHashCode));
                    requestItem.Callback.Invoke(requestHashCode, xDoc);
                }
                else
                {
                    // Any other endpoint is reported to NetworkError subscribers with the
                    // exception's status and message, and its callback is not called.
                    if (xmlDataProvider.Document != null)
                        AStoreLogger.Failure(xmlDataProvider.Document.ToString());
                    AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Shoot network error : status({2}), message({3})", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString, e1.Status.ToString(), e1.Message));
                    ShootNetworkError(e1.Status, e1.Message);
                }
            }
            catch (AStoreSessionException e2)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Catch the AStoreSessionException!!", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));
                AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : ShootSessionDisconnection() - Session Disconnected....................", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));
                ShootSessionDisconnection();
            }
            catch (AStoreParsingException e3)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Catch the AStoreParsingException!!", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Wrong XML. Please check the server address. (Detail : {2}) ShootNetworkError!!", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString, e3.Message));
                ShootNetworkError(WebExceptionStatus.UnknownError, String.Format("Wrong XML. Please check the server address. (Detail : {0})", e3.Message));
            }
            catch (AStoreCloseException e4)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Catch the AStoreCloseException!!", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));
                AStoreLogger.Warning("[AStoreWebDataEngine] Shoot Widget Close!!!");
                ShootNetworkError(WebExceptionStatus.UnknownError, e4.Message);
            }
            catch (Exception e5)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Catch the Exception - {2}\n{3}", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString, e5.Message, e5.StackTrace));
            }
            catch
            {
                if (xmlDataProvider.Source != null)
                    AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : Catch the Unknown Exception", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString));
                AStoreLogger.Warning("[AStoreWebDataEngine] Shoot Widget Close!!!");
                ShootNetworkError(WebExceptionStatus.UnknownError, "Unknown network error. Restart widget.");
            }
            finally
            {
                // A provider serves exactly one request, so its handler is detached here whatever
                // happened. The entry's references are cleared before removal so the provider and
                // callback are no longer held by the engine.
                xmlDataProvider.DataChanged -= xmlDataProvider_DataChanged;

                // Guarded because Dispose may already have emptied the table, or the entry may
                // never have existed.
                if (_requestDic.ContainsKey(requestHashCode))
                {
                    _requestDic[requestHashCode].Provider = null;
                    _requestDic[requestHashCode].Callback = null;
                    _requestDic.Remove(requestHashCode);
                }
                AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] [{0}] Response ({1}) : (waiting count -1 = {2})", requestHashCode.ToString(), xmlDataProvider.Source.OriginalString, _requestDic.Count.ToString()));
            }
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Rebuilds the base URL for every service kind from one server address; Request looks up
        /// these URLs, so this must run before Request and again after Dispose.
        /// </summary>
        public void InitializeRequestUri(string serverAddress)
        {
            // Cleared first because Add throws on duplicate keys; this lets the method be called
            // again with a different address.
            _serviceRequestDic.Clear();
            
            _serviceRequestDic.Add(AStoreServiceRequest.storeCommon, UriBuilder(_SECURE_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.storeCommonEx));
            _serviceRequestDic.Add(AStoreServiceRequest.disclaimer, UriBuilder(_HTTP_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.disclaimer));
            _serviceRequestDic.Add(AStoreServiceRequest.termsNCondition, UriBuilder(_HTTP_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.termsNCondition));
            _serviceRequestDic.Add(AStoreServiceRequest.searchDeviceStyle, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON,AStoreServiceRequest.searchDeviceStyle));
            _serviceRequestDic.Add(AStoreServiceRequest.footerNationality, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.footerNationality));
            _serviceRequestDic.Add(AStoreServiceRequest.categoryList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryList));
            _serviceRequestDic.Add(AStoreServiceRequest.mainTopProduct, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainTopProduct));
            _serviceRequestDic.Add(AStoreServiceRequest.mainBanner, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainBanner));
            _serviceRequestDic.Add(AStoreServiceRequest.mainNewProduct, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainNewProduct));
            _serviceRequestDic.Add(AStoreServiceRequest.mainFeatured, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainFeatured));
            _serviceRequestDic.Add(AStoreServiceRequest.categoryProductList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductList));
            // Sub-category kinds reuse the category endpoints, so any difference between them has
            // to come from the args passed to Request.
            _serviceRequestDic.Add(AStoreServiceRequest.subCategoryProductList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductList));
            _serviceRequestDic.Add(AStoreServiceRequest.categoryProductTop5List, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductTop5List));
            _serviceRequestDic.Add(AStoreServiceRequest.subCategoryProductTop5List, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductTop5List));
            _serviceRequestDic.Add(AStoreServiceRequest.mainNewProductSeeAll, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainNewProductSeeAll));
            _serviceRequestDic.Add(AStoreServiceRequest.mainFeaturedSeeAll, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainFeaturedSeeAll));
            _serviceRequestDic.Add(AStoreServiceRequest.productDetail, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productDetail));
            _serviceRequestDic.Add(AStoreServiceRequest.alsoBoughtProduct, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.alsoBoughtProduct));
            _serviceRequestDic.Add(AStoreServiceRequest.alsoBoughtProductPage, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.alsoBoughtProductPage));
            _serviceRequestDic.Add(AStoreServiceRequest.description, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.description));
            _serviceRequestDic.Add(AStoreServiceRequest.screenShot, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.screenShot));
            _serviceRequestDic.Add(AStoreServiceRequest.productCommentList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productCommentList));
            _serviceRequestDic.Add(AStoreServiceRequest.productEvent, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productEvent));
            _serviceRequestDic.Add(AStoreServiceRequest.searchQueryCompletion, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchQueryCompletion));
            _serviceRequestDic.Add(AStoreServiceRequest.searchResultIndexList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchResultIndexList));
            _serviceRequestDic.Add(AStoreServiceRequest.searchResultCategoryList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchResultCategoryList));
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
            _serviceRequestDic.Add(AStoreServiceRequest.purchaseComplete, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchaseComplete));
            _serviceRequestDic.Add(AStoreServiceRequest.signUp, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.signUp));
            _serviceRequestDic.Add(AStoreServiceRequest.signUpSfc, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.signUpSfc));
            _serviceRequestDic.Add(AStoreServiceRequest.existID, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.existID));
            _serviceRequestDic.Add(AStoreServiceRequest.updateProfile, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.updateProfile));
            _serviceRequestDic.Add(AStoreServiceRequest.changePassword, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.changePassword));
            _serviceRequestDic.Add(AStoreServiceRequest.login, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.login));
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
            _serviceRequestDic.Add(AStoreServiceRequest.install, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.install));
            _serviceRequestDic.Add(AStoreServiceRequest.checkCashBalance, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.checkCashBalance));
            _serviceRequestDic.Add(AStoreServiceRequest.purchaseCyberCashComplete, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchaseCyberCashComplete));
            _serviceRequestDic.Add(AStoreServiceRequest.registerPPC, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.registerPPC));
            _serviceRequestDic.Add(AStoreServiceRequest.checkPrePaidCard, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.checkPrePaidCard));
            _serviceRequestDic.Add(AStoreServiceRequest.purchasePPCComplete, UriBuilder(_SECURE_PROTOCOL, serverAddress, _ORDER, AStoreServiceRequest.purchasePPCComplete));

            AStoreLogger.Success(String.Format("[AStoreWebDataEngine] Initialize Server Address : {0}", serverAddress));
        }

        /// <summary>
        /// Starts an asynchronous request for a server endpoint and returns its ID at once; the
        /// result arrives later through requestCallback or one of the events.
        /// </summary>
        public int Request(AStoreServiceRequest serviceType, Action<int, XDocument> requestCallback, String args)
        {
            XmlDataProvider xmlDataProvider = GetUniqueXmlDataProvider();
            
            int requestID = xmlDataProvider.GetHashCode();

            // Registered before Source is set so the DataChanged handler finds the entry when the
            // load completes.
            _requestDic.Add(requestID, new AStoreRequestItem(xmlDataProvider, requestCallback));
            AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", serviceType.ToString(), requestID.ToString(), _requestDic.Count.ToString()));
            
            // Subscribed before the Source assignment so the completion notification cannot be
            // missed.
            xmlDataProvider.DataChanged += xmlDataProvider_DataChanged;

            // The base URL is followed by args verbatim, so args must carry its own separator and
            // query text. A kind missing from the table, as before InitializeRequestUri or after
            // Dispose, throws KeyNotFoundException.
            var url = String.Format(_serviceRequestDic[serviceType] + args);
            // Assigning Source makes the provider start loading; completion or failure is
            // signalled through DataChanged.
            xmlDataProvider.Source = new Uri(url);
            AStoreLogger.Information(String.Format("[AStoreWebDataEngine] Request Uri : {0}", url));

            // The same value is passed as the first argument of the callback, so callers can tell
            // overlapping requests apart.
            return requestID;
        }

        public int RequestWidgetCommon(AStoreServiceRequest serviceType, Action<int, XDocument> requestCallback)
        {
            XmlDataProvider xmlDataProvider = GetUniqueXmlDataProvider();

            int requestID = xmlDataProvider.GetHashCode();

            _requestDic.Add(requestID, new AStoreRequestItem(xmlDataProvider, requestCallback));
            AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", serviceType.ToString(), requestID.ToString(), _requestDic.Count.ToString()));

            xmlDataProvider.DataChanged += xmlDataProvider_DataChanged;

            var url = String.Format("{0}{1}{2}{3}{4}", _HTTP_PROTOCOL, _IMG_DOMAIN, _COMMON, serviceType.ToString(), _FINISHXML);
            xmlDataProvider.Source = new Uri(url);
            AStoreLogger.Information(String.Format("[AStoreWebDataEngine] Request Uri : {0}", url));

            return requestID;
        }

        /// <summary>
        /// Like RequestWidgetCommon, except that resName is appended as given, so it must include
        /// its own extension.
        /// </summary>
        public int RequestLanguageResource(string resName, Action<int, XDocument> requestCallback)
        {
            XmlDataProvider xmlDataProvider = GetUniqueXmlDataProvider();

            int requestID = xmlDataProvider.GetHashCode();

            _requestDic.Add(requestID, new AStoreRequestItem(xmlDataProvider, requestCallback));
            AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", resName, requestID.ToString(), _requestDic.Count.ToString()));

            xmlDataProvider.DataChanged += xmlDataProvider_DataChanged;

            var url = String.Format("{0}{1}{2}{3}", _HTTP_PROTOCOL, _IMG_DOMAIN, _COMMON, resName);
            xmlDataProvider.Source = new Uri(url);
            AStoreLogger.Information(String.Format("[AStoreWebDataEngine] Request Uri : {0}", url));

            return requestID;
        }

        /// <summary>
        /// Abandons all pending requests and detaches every event subscriber. Handlers are removed
        /// from each provider first, so later completions no longer reach the engine or any
        /// callback. Emptying the service table means Request fails until InitializeRequestUri is
        /// called again.
        /// </summary>
        public void Dispose()
        {
            
            foreach (var item in _requestDic)
            {
                item.Value.Provider.DataChanged -= xmlDataProvider_DataChanged;
                item.Value.Provider = null;
                item.Value.Callback = null;
            }

            _requestDic.Clear();
            
            _serviceRequestDic.Clear();

            // Walking the invocation list removes every subscriber, so the engine stops holding
            // references to their handlers.
            if (NetworkError != null)
            {
                foreach (EventHandler<AStoreNetworkErrorArgs> d in NetworkError.GetInvocationList())
                {
                    NetworkError -= d;
                }
            }

            if (SessionDisconnected != null)
            {
                foreach (EventHandler<EventArgs> d in SessionDisconnected.GetInvocationList())
                {
                    SessionDisconnected -= d;
                }
            }
        }

        /// <summary>
        /// Creates providers until one's hash code is not already a pending key. Hash codes are not
        /// guaranteed unique, and a repeat would make the Add in the request methods throw on the
        /// duplicate key.
        /// </summary>
        private XmlDataProvider GetUniqueXmlDataProvider()
        {
            XmlDataProvider xmlDataProvider = null;

            while(true)
            {
                xmlDataProvider = new XmlDataProvider();
                int hashCode = xmlDataProvider.GetHashCode();
                if (!_requestDic.ContainsKey(hashCode))
                {
                    break;
                }
                else
                {
                    AStoreLogger.Warning(string.Format("[AStoreWebDataEngine] {0}이 이미 존재하는 key라 다시 바꿉니다.", hashCode.ToString()));
                }
            }

            return xmlDataProvider;
        }

        /// <summary>
        /// Passes a parsed response to its callback, or throws so the DataChanged handler can raise
        /// an event instead. The choice depends on the root element name.
        /// </summary>
        private void ShootNetworkResponse(int requestID, XDocument xDoc, Action<int, XDocument> callback)
        {
            // The entry exists but holds no callback, so the response is dropped without any
            // event.
            if (callback == null)
            {
                AStoreLogger.Warning("[AStoreWebDataEngine] Request Dictionary has matched Response Callback, but it is null.");
                return;
            }

            switch (xDoc.Root.Name.LocalName)
            {
                case "result":
                    // resultCode 100 is treated as a lost session; any other code, including error
                    // codes, is passed to the callback for it to inspect.
                    if (xDoc.Root.Element("resultCode").Value == "100")
                    {
                        AStoreLogger.Warning("[AStoreWebDataEngine] result code : session disconnected");
                        AStoreLogger.Information(String.Format("[AStoreWebDataEngine]\n{0}", xDoc.Document.ToString()));
                        throw new AStoreSessionException("session disconnected.");
                    }
                    // Callbacks with a null Target, such as static methods, are skipped without
                    // notice.
                    if (callback.Target != null)
                    {
                        AStoreLogger.Information(String.Format("[AStoreWebDataEngine] Callback Target[{0}]", callback.Target.ToString()));
                        callback.Invoke(requestID, xDoc);
                    }
                    break;
                // These roots go straight to the callback with no resultCode check.
                case "purchaseYn":
                case "purchaseComplete":
                case "logOut":
                case "login":
                case "signUp":
                case "issuePassword":
                case "findEmailList":
                case "deviceList":
                case "receiptInfo":
                case "resetEasyBuySetting":
                case "commonError": //콜백에서 처리해야함.
                case "cyberCashBalanceResponse":
                case "ppcBalanceResponse":
                case "checkPPCResponse":
                    if (callback.Target != null)
                    {
                        AStoreLogger.Information(String.Format("[AStoreWebDataEngine] Callback Target[{0}]", callback.Target.ToString()));
                        callback.Invoke(requestID, xDoc);
                    }
                    break;
                // Any other root is unrecognised; the close exception is turned into a
                // NetworkError event by the handler.
                default:
                    AStoreLogger.Error("[AStoreWebDataEngine] Cannot parsing the response xml");
                    throw new AStoreCloseException("Cannot parsing the response xml. Please restart this widget.");
            }
        }

        /// <summary>
        /// Raised only when someone is subscribed; with no subscribers the error is silently
        /// dropped.
        /// </summary>
        private void ShootNetworkError(WebExceptionStatus errorStatusCode, string errorMessage)
        {
            if (NetworkError != null)
            {
                NetworkError(this, new AStoreNetworkErrorArgs(errorStatusCode, errorMessage));
            }
        }

        private void ShootSessionDisconnection()
        {
            if (SessionDisconnected != null)
            {
                SessionDisconnected(this, new EventArgs());
            }
        }

        private String UriBuilder(string protocol, string serverAddress, string serviceType, AStoreServiceRequest requestType)
        {
            return String.Format("{0}{1}{2}{3}{4}", protocol, serverAddress, serviceType, requestType.ToString(), _FINISH);
        }

        #endregion

        #region [ Nested Types ]

        /// <summary>
        /// Pairs a request's provider with its callback. While the request is pending, the entry
        /// keeps a reference to the provider so it remains reachable. The properties are set to
        /// null when the entry is discarded.
        /// </summary>
        private sealed class AStoreRequestItem
        {
            XmlDataProvider _provider;
            Action<int, XDocument> _callback;

            public XmlDataProvider Provider
            {
                get { return _provider; }
                set { _provider = value; }
            }

            public Action<int, XDocument> Callback
            {
                get { return _callback; }
                set { _callback = value; }
            }

            public AStoreRequestItem(XmlDataProvider provider, Action<int, XDocument> callback)
            {
                _provider = provider;
                _callback = callback;
            }
        }

        #endregion
    }
}
