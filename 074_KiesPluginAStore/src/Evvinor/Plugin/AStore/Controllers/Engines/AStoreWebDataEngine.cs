using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Xml.Linq;
using System.Threading;
using System.IO;
using System.Runtime.CompilerServices;
using Evvinor.Plugin.AStore.Controllers.Utils;
using System.Windows;
using Evvinor.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Evvinor.Plugin.AStore.Properties;
using System.Net.Cache;
using Evvinor.Plugin.AStore.Views;


namespace Evvinor.Plugin.AStore.Controllers.Engines
{
    internal sealed class AStoreWebDataEngine
    {
        #region Member Variables

        private const String _HTTP_PROTOCOL = "http://";
        private const String _SECURE_PROTOCOL = "https://";
        private const String _COMMON = "/common/";
        private const String _PRODUCT = "/product/";
        private const String _MEMBER = "/member/";
        private const String _ORDER = "/order/";
        private const String _FINISH = ".as";
        private const String _FINISHXML = ".xml";
        private const String _IMG_DOMAIN = "img.storeapps.example";
        private const String _UNKNOWN_ERROR = "Unknown response error. Please restart widget.";

        /// <summary>
        /// App 서버에 요청할 데이터 정보
        /// <para>Value의 구조 : ServerDomain으로 시작하는 Absolute URI. Volume 별 Prefix Uri URL형식 예)"http://www.storeapps.example/common/roaming.as</para>
        /// </summary>
        private Dictionary<AStoreServiceRequest, String> _serviceRequestDic = new Dictionary<AStoreServiceRequest, string>();

        private Dictionary<int, AStoreRequestItemBase> _requestDic = new Dictionary<int, AStoreRequestItemBase>();

        #endregion Member Variables

        #region Constructor/Destructor

        public AStoreWebDataEngine()
        {
            _cookieCon = new CookieContainer();
            AStoreLogger.Information("AStoreWebDataEngine is created.");
        }

        ~AStoreWebDataEngine()
        {
            AStoreLogger.Information("AStoreWebDataEngine is destroyed.");
        }

        #endregion Constructor/Destructor

        #region Public Function

        public void InitializeRequestUri(String serverAddress)
        {
            _serviceRequestDic.Clear();
            _currentServerDomain = serverAddress;

            _serviceRequestDic.Add(AStoreServiceRequest.storeCommonEx2, UriBuilder(_SECURE_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.storeCommonEx2));
            _serviceRequestDic.Add(AStoreServiceRequest.disclaimer, UriBuilder(_HTTP_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.disclaimer));
            _serviceRequestDic.Add(AStoreServiceRequest.termsNCondition, UriBuilder(_HTTP_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.termsNCondition));
            _serviceRequestDic.Add(AStoreServiceRequest.searchDeviceStyle, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.searchDeviceStyle));
            _serviceRequestDic.Add(AStoreServiceRequest.footerNationality, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.footerNationality));
            _serviceRequestDic.Add(AStoreServiceRequest.categoryList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryList));
            _serviceRequestDic.Add(AStoreServiceRequest.topProductList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.topProductList));
            if (Properties.Settings.Default.IsTesting == true) _serviceRequestDic.Add(AStoreServiceRequest.mainBanner, UriBuilder(_HTTP_PROTOCOL, "project.vendor.example", "/temp/astore/xml/", AStoreServiceRequest.mainBanner));
            else _serviceRequestDic.Add(AStoreServiceRequest.mainBanner, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainBanner));
            _serviceRequestDic.Add(AStoreServiceRequest.mainNewProduct, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainNewProduct));
            _serviceRequestDic.Add(AStoreServiceRequest.mainFeatured, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.mainFeatured));
            _serviceRequestDic.Add(AStoreServiceRequest.bannerList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _COMMON, AStoreServiceRequest.bannerList));
            _serviceRequestDic.Add(AStoreServiceRequest.categoryProductList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.categoryProductList));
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
            if (Properties.Settings.Default.IsTesting == true) _serviceRequestDic.Add(AStoreServiceRequest.screenMovie, UriBuilder(_HTTP_PROTOCOL, "project.vendor.example", "/temp/astore/xml/", AStoreServiceRequest.screenMovie));
            else _serviceRequestDic.Add(AStoreServiceRequest.screenMovie, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.screenMovie));
            _serviceRequestDic.Add(AStoreServiceRequest.productCommentList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productCommentList));
            _serviceRequestDic.Add(AStoreServiceRequest.productEvent, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productEvent));
            _serviceRequestDic.Add(AStoreServiceRequest.searchQueryCompletion, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchQueryCompletion));
            _serviceRequestDic.Add(AStoreServiceRequest.searchResultIndexList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchResultIndexList));
            _serviceRequestDic.Add(AStoreServiceRequest.searchResultCategoryList, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.searchResultCategoryList));
            _serviceRequestDic.Add(AStoreServiceRequest.recommendEmail, UriBuilder(_SECURE_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.recommendEmail));
            _serviceRequestDic.Add(AStoreServiceRequest.apiInfo, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.apiInfo));
            _serviceRequestDic.Add(AStoreServiceRequest.productListBySeller, UriBuilder(_HTTP_PROTOCOL, serverAddress, _PRODUCT, AStoreServiceRequest.productListBySeller));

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
            _serviceRequestDic.Add(AStoreServiceRequest.nameAuthSetting, UriBuilder(_SECURE_PROTOCOL, serverAddress, _MEMBER, AStoreServiceRequest.nameAuthSetting));
            


            AStoreLogger.Success(String.Format("[AStoreWebDataEngine] Initialize Server Address : {0}", serverAddress));
        }

        public int Request(AStoreServiceRequest serviceType, Action<int, XDocument> requestCallback, String args = "")
        {
            int waitingNumber = 0;
            try
            {
                String requestUri = _serviceRequestDic[serviceType] + args;
                HttpWebRequest request = null;
                //Cashing 사용 안함
                HttpWebRequest.DefaultCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.BypassCache);
                request = GetUniqueRequest(requestUri);

                RequestCachePolicy policy = ServiceCacheType(serviceType);
                request.CachePolicy = policy;
                RequestHeaderModify(request, HeaderValues.UserAgent, "STORE_CLIENT");
                SetCookieContainer(request);
                waitingNumber = request.GetHashCode();
                AStoreXmlRequestItem requestItem = new AStoreXmlRequestItem(request, requestCallback);               
                try
                {
                    _requestDic.Add(waitingNumber, requestItem);
                }
                catch (Exception e)
                {
                    AStoreLogger.Error("[AStoreWebDataEngine] An exception has occurred while insert requestItem to _requestDic!", e);
               
                }
               
                AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", serviceType.ToString(), waitingNumber.ToString(), _requestDic.Count.ToString()));
                request.BeginGetResponse(new AsyncCallback(WebRequestCallback), requestItem);
                
                AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Request Country : {1}, Server Protocol : {2}", waitingNumber, RequestCountryParsing(requestUri), RequestProtocolParsing(requestUri)));
            }
            catch (Exception requestFault)
            {
                AStoreLogger.Error("[AStoreWebDataEngine] Request Fault!! {0}", requestFault);
                waitingNumber = -1;
            }

            return waitingNumber;
        }

        public int Request(String uri, Action<int, XDocument> requestCallback, String args = "")
        {
            HttpWebRequest request = null;
            request = GetUniqueRequest(uri);
            RequestHeaderModify(request, HeaderValues.UserAgent, "STORE_CLIENT");
            SetCookieContainer(request);
            int waitingNumber = request.GetHashCode();
            AStoreXmlRequestItem requestItem = new AStoreXmlRequestItem(request, requestCallback);
            _requestDic.Add(waitingNumber, requestItem);
            AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", RequestProtocolParsing(uri), waitingNumber.ToString(), _requestDic.Count.ToString()));
            request.BeginGetResponse(new AsyncCallback(WebRequestCallback), requestItem);            
            AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Request Country : {1}, Server Protocol : {2}", waitingNumber, RequestCountryParsing(uri), RequestProtocolParsing(uri)));
            return waitingNumber;
        }

        public int RequestWidgetCommon(AStoreServiceRequest serviceType, Action<int, XDocument> requestCallback)
        {
            String requestUri = String.Format("{0}{1}{2}{3}{4}", _HTTP_PROTOCOL, _IMG_DOMAIN, _COMMON, serviceType.ToString(), _FINISHXML);

            HttpWebRequest request = null;
            request = GetUniqueRequest(requestUri);
            RequestHeaderModify(request, HeaderValues.UserAgent, "STORE_CLIENT");
            SetCookieContainer(request);
            int waitingNumber = request.GetHashCode();
            AStoreXmlRequestItem requestItem = new AStoreXmlRequestItem(request, requestCallback);
            _requestDic.Add(waitingNumber, requestItem);
            AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", serviceType.ToString(), waitingNumber.ToString(), _requestDic.Count.ToString()));
            request.BeginGetResponse(new AsyncCallback(WebRequestCallback), requestItem);

            AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Request Country : {1}, Server Protocol : {2}", waitingNumber, RequestCountryParsing(requestUri), RequestProtocolParsing(requestUri)));
            return waitingNumber;
        }

        public int RequestLanguageResource(String resName, Action<int, XDocument> requestCallback)
        {
            String requestUri = String.Format("{0}{1}{2}{3}", _HTTP_PROTOCOL, _IMG_DOMAIN, _COMMON, resName);

            HttpWebRequest request = null;
            request = GetUniqueRequest(requestUri);
            RequestHeaderModify(request, HeaderValues.UserAgent, "STORE_CLIENT");
            SetCookieContainer(request);
            int waitingNumber = request.GetHashCode();
            AStoreXmlRequestItem requestItem = new AStoreXmlRequestItem(request, requestCallback);
            _requestDic.Add(waitingNumber, requestItem);
            AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", resName, waitingNumber.ToString(), _requestDic.Count.ToString()));
            request.BeginGetResponse(new AsyncCallback(WebRequestCallback), requestItem);

            AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Request Country : {1}, Server Protocol : {2}", waitingNumber, RequestCountryParsing(requestUri), RequestProtocolParsing(requestUri)));
            return waitingNumber;
        }

        public int RequestDrm(String uri, String uriBody, Action<int, XDocument> requestCallback)
        {
            HttpWebRequest request = null;
            request = GetUniqueRequest(uri);
            RequestHeaderModify(request, HeaderValues.UserAgent, "STORE_CLIENT");
            request.Method = "POST";
            SetCookieContainer(request);
            int waitingNumber = request.GetHashCode();
            AStoreXmlRequestItem requestItem = new AStoreXmlRequestItem(request, uriBody, requestCallback);
            _requestDic.Add(waitingNumber, requestItem);
            AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Request {0} [{1}] : (waiting count +1 = {2})", RequestProtocolParsing(uri), waitingNumber.ToString(), _requestDic.Count.ToString()));

            AStoreLogger.Information(String.Format("[AStoreWebDataEngine] DRM Asynchronous start.\n{0}", uriBody));
            request.BeginGetRequestStream(new AsyncCallback(RequestDrm_Callback), requestItem);            

            return waitingNumber;
        }

        public int DownloadPackage(String downUri, String downPath, Action<DownArgs, int> downCallback)
        {
            HttpWebRequest request = null;           
            try
            {
                request = GetUniqueRequest(downUri);
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] Failed to Create unique Request!! {0}\n Uri : {1}", e.Message.ToString(), downUri.ToString()));
                throw new Exception("Invalid downUri!", e);
            }

            int waitingNumber = request.GetHashCode();           
            RequestHeaderModify(request, HeaderValues.UserAgent, "STORE_CLIENT");
 
            FileInfo finfo = new FileInfo(downPath);

            long existLen;
            if (!finfo.Exists)
            {
                existLen = 0;
            }
            else
            {
                existLen = finfo.Length;
            }

            request.AddRange((int)existLen);
            

            AStoreDownRequestItem requestItem = new AStoreDownRequestItem(request, downCallback, downPath);
            
            _requestDic.Add(waitingNumber, requestItem);
            AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Download Request [{0}] : (waiting count +1 = {1})", waitingNumber.ToString(), _requestDic.Count.ToString()));
            request.BeginGetResponse(new AsyncCallback(DownloadPackage_Callback), requestItem);

            return waitingNumber;
        }

        public void CancelRequest(int requestID)
        {
            AStoreRequestItemBase requestItem = null;
            if (_requestDic.TryGetValue(requestID, out requestItem))
            {
                //WebException 발생시킴
                requestItem.Request.Abort();
                //다운로드 매니저의 사용과 유사하게 DictionaryRemove Process를 넣었음.
                _requestDic.Remove(requestID);
            }
            else
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] Request iD {0} was not exist. So can't not Abort.", requestID));
            }
        }

        /// <summary>
        /// Engine 소멸시 등록된 Callback 이벤트 메소드 삭제 및 진행중인 요청을 모두 취소
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (KeyValuePair<int, AStoreRequestItemBase> keyValue in _requestDic)
                {
                    keyValue.Value.Request.Abort();
                    keyValue.Value.Request = null;
                }
            }
            catch
            {
 
            }

            _requestDic.Clear();
            _serviceRequestDic.Clear();

            if (hl != null)
            {
                // hl.GetInvocationList() returns an array of Delegate objects
                foreach (var d in hl.GetInvocationList())
                {
                    EventHandler<EventArgs> del = (EventHandler<EventArgs>)d;
                    SessionDisconnected -= del;
                }
            }
        }

        #endregion Public Function

        #region Request Callback

        private void RequestDrm_Callback(IAsyncResult requestResult)
        {
            AStoreXmlRequestItem requestItem = requestResult.AsyncState as AStoreXmlRequestItem;
            HttpWebRequest request = requestItem.Request;
            int waitingNumber = request.GetHashCode();
            System.IO.Stream reqStream = null;
            bool exception = false;
            try
            {
                string requestBody = requestItem.Body;
                byte[] byteArray = null;
                byteArray = System.Text.Encoding.UTF8.GetBytes(requestBody);
                reqStream = request.EndGetRequestStream(requestResult);
                reqStream.Write(byteArray, 0, byteArray.Length);

                AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Request RequestDRM!!", waitingNumber.ToString()));

                //Request를 Request.EndRequestStream에서 처리 하지 않으면 .NET에서 WebPermission Exception이 발생
                ///web request는 EndGetRequestStream과 BeginGetResponse 짝을 맞추어 처리 하여야 합니다.
                request.BeginGetResponse(new AsyncCallback(WebRequestCallback), requestItem);
            }
            catch (Exception requestDrmException)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] requestDrm Callback exception occur! {1}\n{2}",waitingNumber.ToString(),  requestDrmException.Message.ToString(), requestDrmException.StackTrace));
                exception = true;
            }
            finally
            {
                if (reqStream != null)
                {
                    reqStream.Close();
                }
            }

            if (exception == true)
            {
                //http://msdn.microsoft.com/ko-kr/library/system.net.webrequest.begingetrequeststream.aspx
                AStoreLogger.Error("[AStoreWebDataEngine] An exception has occurred while process POST request for DRM!");
                System.Windows.Threading.Dispatcher UIDispatcher = System.Windows.Application.Current.Dispatcher;
                UIDispatcher.BeginInvoke(((Action)delegate()
                {
                    
                    //AStoreManager 의 정책에 따라 최종적으로 Netwotk Error를 사용자에게 보여줍니다..
                    requestItem.Callback(waitingNumber, AStoreUtil.CreateExceptionXml("DR7007", "Cannot process DRM request", "Exception", waitingNumber));
                }));
            }
            
                
        }
        
        private void WebRequestCallback(IAsyncResult requestResult)
        {
            HttpWebResponse response = null;
            System.IO.Stream resStream = null;
            System.IO.StreamReader stRead = null;
            int waitingNumber = 0;
            AStoreRequestItemBase requestItem = null;
            try
            {
                requestItem = requestResult.AsyncState as AStoreRequestItemBase;
                HttpWebRequest request = requestItem.Request;
                waitingNumber = request.GetHashCode();
               
                response = request.EndGetResponse(requestResult) as HttpWebResponse;
                 
                resStream = response.GetResponseStream();
                stRead = new StreamReader(resStream);
                XDocument  xDoc = XDocument.Parse(stRead.ReadToEnd());
                AStoreLogger.Success(String.Format("[AStoreWebDataEngine] [{0}] Response Country : {1}, Server Protocol : {2} : XML Vaild. Do response callback.", waitingNumber, RequestCountryParsing(response.ResponseUri.ToString()), RequestProtocolParsing(response.ResponseUri.ToString()))); 
                
                xDoc.Root.Add(new XElement("hashCode", waitingNumber.ToString()));

                AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Response Country : {1}, Server Protocol : {2} : ShootNetworkResponse.", waitingNumber, RequestCountryParsing(response.ResponseUri.ToString()), RequestProtocolParsing(response.ResponseUri.ToString())));
                ShootNetworkResponse(waitingNumber, xDoc, (requestItem as AStoreXmlRequestItem).Callback);

            }
            catch (AStoreSessionException)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response Country : {1}, Server Protocol : {2} : Catch the AStoreSessionException!!", waitingNumber.ToString(), RequestCountryParsing(response.ResponseUri.ToString()), RequestProtocolParsing(response.ResponseUri.ToString())));
                AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] [{0}] Response Country : {1}, Server Protocol : {2} : ShootSessionDisconnection() - Session Disconnected....................", waitingNumber.ToString(), RequestCountryParsing(response.ResponseUri.ToString()), RequestProtocolParsing(response.ResponseUri.ToString())));
                ShootSessionDisconnection();
            }
            catch (WebException we)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] WebException Occur. {1}\n{2}", waitingNumber, we.Message, we.StackTrace));
                String errCode = null;
                XDocument xDoc = null;

                switch (we.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure:
                        errCode = "WebErrorCode" + 1010;
                        break;

                    case WebExceptionStatus.ConnectFailure:
                        errCode = "WebErrorCode" + 1020;
                        break;

                    case WebExceptionStatus.ReceiveFailure:
                        errCode = "WebErrorCode" + 1030;
                        break;

                    case WebExceptionStatus.SendFailure:
                        errCode = "WebErrorCode" + 1040;
                        break;

                    case WebExceptionStatus.PipelineFailure:
                        errCode = "WebErrorCode" + 1050;
                        break;

                    case WebExceptionStatus.RequestCanceled:
                        errCode = "WebErrorCode" + 1060;
                        break;

                    case WebExceptionStatus.ProtocolError:
                        errCode = "WebErrorCode" + 1070;
                        break;

                    case WebExceptionStatus.ConnectionClosed:
                        errCode = "WebErrorCode" + 1080;
                        break;

                    case WebExceptionStatus.TrustFailure:
                        errCode = "WebErrorCode" + 1090;
                        break;

                    case WebExceptionStatus.SecureChannelFailure:
                        errCode = "WebErrorCode" + 1100;
                        break;

                    case WebExceptionStatus.ServerProtocolViolation:
                        errCode = "WebErrorCode" + 1110;
                        break;

                    case WebExceptionStatus.KeepAliveFailure:
                        errCode = "WebErrorCode" + 1120;
                        break;

                    case WebExceptionStatus.Pending:
                        errCode = "WebErrorCode" + 1130;
                        break;

                    case WebExceptionStatus.Timeout:
                        errCode = "WebErrorCode" + 1140;
                        break;

                    case WebExceptionStatus.ProxyNameResolutionFailure:
                        errCode = "WebErrorCode" + 1150;
                        break;

                    case WebExceptionStatus.UnknownError:
                        errCode = "WebErrorCode" + 1160;
                        break;

                    case WebExceptionStatus.MessageLengthLimitExceeded:
                        errCode = "WebErrorCode" + 1170;
                        break;

                    case WebExceptionStatus.CacheEntryNotFound:
                        errCode = "WebErrorCode" + 1180;
                        break;

                    case WebExceptionStatus.RequestProhibitedByCachePolicy:
                        errCode = "WebErrorCode" + 1190;
                        break;

                    case WebExceptionStatus.RequestProhibitedByProxy:
                        errCode = "WebErrorCode" + 1200;
                        break;

                    default:
                        errCode = "WebErrorCode" + 1099;
                        break;
                }

                if (we.Response != null)
                {
                    resStream = we.Response.GetResponseStream();
                    stRead = new StreamReader(resStream);
                    
                    try
                    {
                        xDoc = XDocument.Parse(stRead.ReadToEnd());
                        xDoc.Root.Add(new XElement("hashCode", waitingNumber.ToString()));
                    }
                    catch(Exception e)
                    {
                       AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] response is not XML form. {1}\n{2}", waitingNumber, e.Message, we.StackTrace));
                       xDoc = AStoreUtil.CreateExceptionXml(errCode, we.Message, we.Status.ToString(), waitingNumber);
                    }
                    
                }
                else
                {
                    xDoc = AStoreUtil.CreateExceptionXml(errCode, we.Message, we.Status.ToString(), waitingNumber);
                }

                ShootNetworkResponse(waitingNumber, xDoc, (requestItem as AStoreXmlRequestItem).Callback);
            }
            catch (Exception e)
            {
                String errCode = "ErrorCode" + 1000;
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Exception Occur {1}\n{2}", waitingNumber, e.Message, e.StackTrace));                               
                XDocument xDoc = AStoreUtil.CreateExceptionXml(errCode, e.Message, "Exception", waitingNumber);
                ShootNetworkResponse(waitingNumber, xDoc, (requestItem as AStoreXmlRequestItem).Callback);
            }
            finally
            {
                /// 응답이 오면 대기열에서 제거합니다.
                /// 응답시 이벤트 호출 후 Dictionary에서 제거 하면 Callback 도중 대기열의 갯수가 줄지 않기 때문에
                /// ShootNetworkResponse 함수 맨 마지막에서 처리 할 수 없습니다.
                if (stRead != null && resStream != null && response != null)
                {
                    stRead.Close();
                    resStream.Close();
                    response.Close();
                }

                if (_requestDic.ContainsKey(waitingNumber)) 
                {
                    String request = null;
                    request = RequestParsing(waitingNumber);
                    _requestDic[waitingNumber].Request = null;
                    _requestDic.Remove(waitingNumber);
                    AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] [{0}] Response {1} : (waiting count -1 = {2})", waitingNumber.ToString(), request, _requestDic.Count.ToString()));
                 
                }
            }
        }
        
        #endregion Reqeust Callback

        #region Private Function

        private HttpWebRequest GetUniqueRequest(String requestUri)
        {
            HttpWebRequest request;

            while (true)
            {
                request = (HttpWebRequest)WebRequest.Create(requestUri);
                int hashCode = request.GetHashCode();

                //기존에 등록되어 있는 HashCode와 중복되지 않아야 합니다.
                if (!_requestDic.ContainsKey(hashCode))
                {
                    break;
                }
                AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] {0} was already existed key. Retry create Key.", hashCode.ToString()));
            }
            return request;
        }

        /* Return uri's like below format
         * ex) stock
         * ex) install
         * ex) issudRight(드림)
         */
        private String RequestParsing(int requestID)
        {         
            try
            {
                AStoreRequestItemBase finder;                
                _requestDic.TryGetValue(requestID, out finder);
                HttpWebRequest request = finder.Request;
                String absolutePath = request.Address.AbsolutePath;
                String[] tempString = absolutePath.Split('?');
                String tempUri = tempString[0];
                String[] parser = tempUri.Split(new Char[] { '/', '.' });
                return parser[parser.Length - 2];
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[WebDataEngine] [{0}] RequestParsing Failed!! {1}\n{2}", requestID, e.Message, e.StackTrace));
                return "RequestParsingFailed";
            }
        }

        private void ShootNetworkResponse(int requestID, XDocument xDoc, Action<int, XDocument> callback)
        {
            if (callback == null)
            {
                AStoreLogger.Warning("[AStoreWebDataEngine] Request Dictionary has matched Response Callback, but it is null.");
                return;
            }

            String request = String.Empty;
            //XML Parser 추가
            //Server 응답 XML Element ResultCode, ResultMsg Parsing
            String msgResult = AStoreUtil.GetElementValue(xDoc.Root, "resultMsg");
            String codeResult = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

            switch (xDoc.Root.Name.LocalName)
            {
                case "result":
                    break;

                case "response":
                    xDoc.Root.Add(new XElement("resultCode", xDoc.Root.Attribute("result").Value));
                    Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc);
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
                case "signUpSfc": //사용자 서명 도입전까지는 현재 서버에서 obsolete 상태 입니다.
                    AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] {1} resultCode is {2} \nresultMsg: {3}", requestID, xDoc.Root.Name.LocalName, codeResult, msgResult));

                    if (callback.Target != null)
                    {
                        AStoreLogger.Information(String.Format("[AStoreWebDataEngine] Callback Target[{0}]", callback.Target.ToString()));
                        Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc);
                    }
                    return;


                default:
                    AStoreLogger.Error("[AStoreWebDataEngine] Cannot parsing the response xml");
                    throw new AStoreCloseException("Cannot parsing the response xml. Please restart this widget.");               
            }


            if (codeResult != "0")
            {
                request = RequestParsing(requestID);
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] {1} resultCode is {2} \nresultMsg: {3}", requestID, request, codeResult, msgResult));

                //Caller에서 Error handling을 하는 것들은 Error Message를 띄우지 않는다.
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
                    request != AStoreServiceRequest.purchaseComplete.ToString() &&
                    request != AStoreServiceRequest.addWishItem.ToString() &&
                    request != AStoreServiceRequest.install.ToString() &&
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
                    AStoreStatic.AStoreManagerRef.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(codeResult));
                }
             
            }
            if (codeResult == "100")  //Session Disconnect 코드라고 하네요....
            {
                AStoreLogger.Warning("[AStoreWebDataEngine] result code : session disconnected");
                AStoreLogger.Information(String.Format("[AStoreWebDataEngine]\n{0}", xDoc.Document.ToString()));

                request = RequestParsing(requestID);
                if (request != AStoreServiceRequest.purchaseComplete.ToString())
                {
                    xDoc.Root.Add(new XElement("hashCode", requestID.ToString()));
                
                    Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc);   
                }

                throw new AStoreSessionException("session disconnected.");                
            }
            else
            {
                request = RequestParsing(requestID);
                if (callback.Target != null)
                {
                    AStoreLogger.Information(String.Format("[AStoreWebDataEngine] Callback Target[{0}]", callback.Target.ToString()));
                    Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc);                       
                }
                else if (request == AStoreServiceRequest.rightIssueRequest.ToString() ||
                        request == AStoreServiceRequest.rightDownload.ToString() ||
                        request == AStoreServiceRequest.normalAppRIRequest.ToString())
                {
                    AStoreLogger.Information(String.Format("[AStoreWebDataEngine] Response of DRM request has been received! Request : {0}", request));
                    Application.Current.Dispatcher.BeginInvoke(callback, requestID, xDoc);    
                }
            }
        }

        private void ShootSessionDisconnection()
        {
            EventHandler<EventArgs> handler = hl;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #region Download Package(XML)

        private void DownloadPackage_Callback(IAsyncResult downloadResult)
        {
            AStoreDownRequestItem requestItem = (AStoreDownRequestItem)downloadResult.AsyncState;
            HttpWebRequest request = requestItem.Request;
            String downPath = requestItem.Path;

            // downRequest is key
            int waitingNumber = request.GetHashCode();

            HttpWebResponse response = null;
            System.IO.Stream resStream = null;
            System.IO.FileInfo fileInfo = null;
            System.IO.FileStream fileWrite = null;
            int percentage = 0;
            DownArgs downArgs = new DownArgs(percentage, DownStatus.downloading);
            long endLen = 0;
            
            try
            {
                response = request.EndGetResponse(downloadResult) as HttpWebResponse;
                if (response == null)
                {
                    throw new Exception("request.EndGetResponse(downloadResult) is NULL!");
                }

                resStream = response.GetResponseStream();
                
                fileInfo = new FileInfo(downPath);

                if (!fileInfo.Exists)
                {
                    fileWrite = new FileStream(downPath, FileMode.Create);
                    endLen = (int)response.ContentLength;
                }
                else if (fileInfo.Length == response.ContentLength)
                {
                    percentage = 100;
                    downArgs = new DownArgs(percentage, DownStatus.success);                    
                    ShootNetworkDownResponse(waitingNumber, downArgs, requestItem.Callback);
                    return;
                }
                else
                {
                    fileWrite = new FileStream(downPath, FileMode.Open);
                    fileWrite.Seek(fileInfo.Length, SeekOrigin.Begin);

                    String[] tempHeader = response.Headers.GetValues("Content-Range");
                    String[] size = tempHeader[0].Split('/');
                    endLen = int.Parse(size[1]);                  
                }

                int bufferSize = 1024;

                while (true)
                {
                    int count;
                    Byte[] buffer = new byte[bufferSize];
                    count = resStream.Read(buffer, 0, bufferSize);

                    if (count <= 0)
                    {
                        break;
                    }

                    fileWrite.Write(buffer, 0, count);
                    percentage = (int)((fileWrite.Length * 100) / endLen);
                    downArgs = new DownArgs(percentage, DownStatus.downloading);
                    
                    ShootNetworkDownResponse(waitingNumber, downArgs, requestItem.Callback);
                }

                percentage = (int)((fileWrite.Length * 100) / endLen);
                
                if (percentage == 100)
                {
                    fileWrite.Close();
                    downArgs = new DownArgs(percentage, DownStatus.success);                   
                    ShootNetworkDownResponse(waitingNumber, downArgs, requestItem.Callback);
                }
                else
                {
                    fileWrite.Close();
                    AStoreLogger.Information(String.Format("[AStoreWebDataEngine] [{0}] Download response was overed at {1} percentage.", waitingNumber, percentage));
                    downArgs = new DownArgs(percentage, DownStatus.error);
                    ShootNetworkDownResponse(waitingNumber, downArgs, requestItem.Callback);
                }
                resStream.Close();
                response.Close();
            }
            catch (WebException e)
            {
                switch (e.Status)
                {
                    case WebExceptionStatus.RequestCanceled:
                        if (fileWrite != null)
                        {
                            //전송받은 파일 Percent reset하지 않고 저장함.
                            //Cancel Status는 "0%, 30%, 60%, 90%, ...." 이런식으로 표시됨.
                            percentage = (int)((fileWrite.Length * 100) / endLen);
                            downArgs = new DownArgs(percentage, DownStatus.cancel);
                            AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Request was canceled. {1}\n downPath: {2}", waitingNumber, e.Message, downPath));
                            fileWrite.Close();
                            request.GetResponse().Close();
                            resStream.Close();
                            response.Close();
                        }
                        else
                        {
                            percentage = 0;
                            downArgs = new DownArgs(percentage, DownStatus.cancel);
                            AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Request was canceled and doesn't write. {1}\n downPath: {2}", waitingNumber, e.Message, downPath));
                        }
                        break;
                    case WebExceptionStatus.ProtocolError:                       
                        if (e.Message.Contains("416"))
                        {
                            try
                            {
                                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Delete local data {1}.", waitingNumber, downPath)); 
                                if (!AStoreLocalDataEngineUtil.DeleteFile(downPath))
                                {
                                    AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Failed to remove invalid package file - {1}", waitingNumber, downPath));
                                }                                
                            }
                            catch (Exception e2)
                            {
                                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] File Delete Excetpion Occur. {1}.", waitingNumber, e2.Message));
                            }
                        }
                        downArgs = new DownArgs(percentage, DownStatus.error);
                        AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] protocolError {1}.", waitingNumber, e.Message));
                        break;                       
                    case WebExceptionStatus.NameResolutionFailure:
                        downArgs = new DownArgs(percentage, DownStatus.error);
                        AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] NameResolutionFailure {1}.", waitingNumber, e.Message));
                        break;                      
                    case WebExceptionStatus.ConnectionClosed:
                        downArgs = new DownArgs(percentage, DownStatus.error);
                        AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] ConnectionClosed {1}.", waitingNumber, e.Message));
                        break;
                    default:
                        if (fileWrite == null)
                        {
                            AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Response wasn't received. {1}\ndownPath : {2}", waitingNumber, e.Message, downPath));
                            percentage = 0;                            
                            downArgs = new DownArgs(percentage, DownStatus.error);                                                      
                        }
                        else
                        {
                            AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] WebException occur {1}", waitingNumber, e.Message.ToString()));

                            percentage = 0;                            
                            downArgs = new DownArgs(percentage, DownStatus.error);
                        }
                        break;
                }
                ShootNetworkDownResponse(waitingNumber, downArgs, requestItem.Callback);
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] [{0}] Exception Occur!! {1}\n{2}", waitingNumber, ex.Message.ToString(), ex.StackTrace));
                percentage = 0;                
                downArgs = new DownArgs(percentage, DownStatus.error);
                if (requestItem != null && requestItem.Callback != null)
                {
                    ShootNetworkDownResponse(waitingNumber, downArgs, requestItem.Callback);
                }
            }            
        }

        private void ShootNetworkDownResponse(int requestID, DownArgs downArgs, Action<DownArgs, int> callback)
        {
            String downStatus = downArgs.status.ToString();
           
            if (downStatus != DownStatus.downloading.ToString())
            {             
                    _requestDic.Remove(requestID);
                    AStoreLogger.Warning(String.Format("[AStoreWebDataEngine] Download Response [{0}] : (waiting count -1 = {1})", requestID.ToString(), _requestDic.Count.ToString()));                                          
            }
            callback(downArgs, requestID);
        }

        #endregion Download Package(XML)

        #region Validation/Parsing

        private String UriBuilder(String protocol, String serverAddress, String serviceType, AStoreServiceRequest requestType)
        {
            return String.Format("{0}{1}{2}{3}{4}", protocol, serverAddress, serviceType, requestType.ToString(), _FINISH);
        }

        private Boolean ValidUrlCheck(String URI)
        {
            return true;
        }

        //Modify 헤더 메소드
        private HttpWebRequest RequestHeaderModify(HttpWebRequest request, HeaderValues headerType, String headerSetValue)
        {
            
            try
            {
                Int32 tempInt;
                switch (headerType)
                {
                    case HeaderValues.Accept:
                        //ex) request.Accept = "*/*"
                        request.Accept = headerSetValue;
                        break;

                    case HeaderValues.AddRange:
                        //ex) request.AddRange(52110);
                        Int32.TryParse(headerSetValue, out tempInt);
                        request.AddRange(tempInt);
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
                        {
                            request.KeepAlive = Boolean.Parse(headerSetValue);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                AStoreLogger.Error(String.Format("[AStoreWebDataEngine] RequestHeaderModify exception Occur. \n Request Country : {0}, Request Protocol : {1}, HeaderType: {2}, SetValue : {3}", RequestCountryParsing(request.Address.ToString()), RequestProtocolParsing(request.Address.ToString()), headerType, headerSetValue));
            }

            return request;
        }

        /// <summary>
        /// 현재 처리되는 request가 Japan인지 KOR인지
        /// </summary>        
        private String RequestCountryParsing(String uri)
        {            
            char[] urlSeperator = new char[] { '/', ':', '-', '?' };
            String[] urlArr = uri.Split(urlSeperator, StringSplitOptions.RemoveEmptyEntries);

            if (urlArr[1].Contains("img"))
            {
                uri = "img"; 
            }
            else
            {
                uri = urlArr[1];
            }
            
            return uri;
        }

        private String RequestProtocolParsing(String uri)
        {           
            char[] urlSeperator = new char[] { '/', ':', '-', '?' };
            String[] urlArr = uri.Split(urlSeperator);
            for (int i = 0; i < urlArr.Length; ++i)
            {
                if (urlArr[i].Contains(_FINISH))
                {
                    uri = urlArr[i];
                    return uri;
                }
                else if (urlArr[i].Contains(_FINISHXML))
                {
                    uri = urlArr[i];
                    return uri;

                }
            }

            return uri;
        }

        private HttpRequestCachePolicy ServiceCacheType(AStoreServiceRequest serviceType)
        {
            const long HALF_HOUR_TICKS = 18000000000;
            TimeSpan maxAge = new TimeSpan(HALF_HOUR_TICKS);
            TimeSpan maxStale = new TimeSpan(HALF_HOUR_TICKS);

            //Cache를 사용하지 않음.
            HttpRequestCachePolicy bypassPolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.BypassCache);
            HttpRequestCachePolicy policy = new HttpRequestCachePolicy(HttpCacheAgeControl.MaxAgeAndMaxStale, maxAge, maxStale);

            //Caching을 사용하여 서버에 트래픽부하를 줄일 수 있는 서비스는 이곳에 추가 합니다.
            switch (serviceType)
            {
                case AStoreServiceRequest.searchDeviceStyle:
                case AStoreServiceRequest.categoryList:
                case AStoreServiceRequest.topProductList:
                case AStoreServiceRequest.categoryProductList:
                case AStoreServiceRequest.subCategoryProductList:
                case AStoreServiceRequest.categoryProductTop5List:
                case AStoreServiceRequest.subCategoryProductTop5List:
                case AStoreServiceRequest.productListBySeller:
                case AStoreServiceRequest.alsoBoughtProduct:
                case AStoreServiceRequest.alsoBoughtProductPage:
                case AStoreServiceRequest.description:
                case AStoreServiceRequest.screenShot:
                case AStoreServiceRequest.screenMovie:
                case AStoreServiceRequest.searchQueryCompletion:
                case AStoreServiceRequest.searchResultIndexList:
                case AStoreServiceRequest.searchResultCategoryList:
                case AStoreServiceRequest.apiInfo:
                case AStoreServiceRequest.bannerList:
                    //maxstale 옵션을 사용하여 30분동안 서버에서 가져온 데이터를 거의 그대로 사용합니다.
                    //만약 사용자 Cache 저장소를 더티한 상황으로 유도할 수 있는 경우가 발생할 시에는 서버팀에 협조구해서
                    //실제 바뀌는 소스가 있을 경우는 Query String에 날짜를 붙이도록 협의필요.
                    return policy;
                default:
                    return bypassPolicy;
            }
        }

        #endregion Validation/Parsing

        #endregion Private Function

        #region Properties/Fields


        public String CurrentServerDomain
        {
            get { return _currentServerDomain; }
        }

        public CookieCollection Cookies
        {
            get 
            { 
                return _cookieCon.GetCookies(new Uri(String.Format("{0}{1}", _HTTP_PROTOCOL, _currentServerDomain))); 
            }
        }

        public Cookie SessionCookie 
        {
            get
            {
                Cookie cookie = null;
                foreach (Cookie tmpCookie in Cookies)
                {
                    if (tmpCookie.Name.Equals("JSESSIONID"))
                    {
                        cookie = tmpCookie;
                    }                 
                }
                return cookie;
            }
        }

        #endregion Properties/Fields

        #region Events

        private EventHandler<EventArgs> hl;

        public event EventHandler<EventArgs> SessionDisconnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                hl += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                hl -= value;
            }
        }

        private void SetCookieContainer(HttpWebRequest webRequest)
        {
            webRequest.CookieContainer = _cookieCon;
        }

        #endregion Events

        #region Cookie Handle

        String                      _currentServerDomain;
        CookieContainer             _cookieCon;
               

        #endregion Cookie Handle
    }
}
