using Kies.Plugin.AStore.Models;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Kies.Plugin.AStore.Controllers
{
    // [START] Controller 전용
    public sealed class AStoreListFilteringType
    {
        #region Private Member Variables
        private string _filteringCode;
        private string _filteringString;
        #endregion

        #region Properties
        public string FilteringCode { get { return _filteringCode; } }
        public string FilteringString { get { return _filteringString; } }
        #endregion

        #region Constructors
        public AStoreListFilteringType(string filteringCode, string filteringString)
        {
            _filteringCode = filteringCode;
            _filteringString = filteringString;
        }
        #endregion

        #region Public Overriden Methods
        public override string ToString()
        {
            return _filteringString;
        }
        #endregion
    }

    /// <summary>
    /// This holds a sort code together with its display text. ToString returns the text for display
    /// in list controls.
    /// </summary>
    public sealed class AStoreListSortingType
    {
        #region Private Member Variables
        private string _sortingCode;
        private string _sortingString;
        #endregion

        #region Properties
        public string SortingCode { get { return _sortingCode; } }
        public string SortingString { get { return _sortingString; } }
        #endregion

        public AStoreListSortingType(string sortingCode, string sortingString)
        {
            _sortingCode = sortingCode;
            _sortingString = sortingString;
        }

        #region Public Overriden Methods
        public override string ToString()
        {
            return _sortingString;
        }
        #endregion
    }
    // [END] Controller 전용

    #region Manager 통신을 위한 Argument Class
    /// <summary>
    /// Manager Job Handler의 Argument 타입을 위한 기반 클래스.
    /// </summary>
    public abstract partial class AStoreManagedArgs
    {
        /// <summary>
        /// 기본 생성자.
        /// </summary>
        protected AStoreManagedArgs() { }
    }

    /// <summary>
    /// A-Store 상품 구매 전의 사용자 인증 진행을 위한 클래스.
    /// </summary>
    public sealed partial class AStoreNameAuthArgs : AStoreManagedArgs
    {
        /// <summary>
        /// 로그인 창 결과에 대한 Callback 이벤트 핸들러.
        /// </summary>
        public readonly Action<UserLoginRequestArgs> Callback;

        /// <summary>
        /// UserLogin Arg.
        /// </summary>
        public readonly UserLoginRequestArgs Arg;

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="callback">
        /// 로그인 창 결과가 나왔을 때 결과에 대한 Callback 이벤트 핸들러.
        /// </param>
        /// <param name="arg">
        /// UserLogin Arg.
        /// </param>
        public AStoreNameAuthArgs(Action<UserLoginRequestArgs> callback, UserLoginRequestArgs arg)
        {
            this.Callback = callback;
            this.Arg = arg;
        }
    }

    /// <summary>
    /// This asks for user authentication before a purchase. Callback receives the product to
    /// continue with once authentication is done.
    /// </summary>
    public sealed partial class AStoreNameAuthForPurchaseArgs : AStoreManagedArgs
    {
        public readonly Action<Product> Callback;
        public readonly Product CurrentProduct;

        public AStoreNameAuthForPurchaseArgs(Action<Product> callback,Product product)
        {
            this.Callback = callback;
            this.CurrentProduct = product;
        }
    }

    /// <summary>
    /// 유/무료 Disclaimer 확인 창을 요청하기 위한 클래스.
    /// </summary>
    public sealed partial class AStoreDisclaimerArgs : AStoreManagedArgs
    {
        #region Private Member Variables
        private DisclaimerType _checkType;
        #endregion

        #region Properties
        /// <summary>
        /// 확인하려는 Disclaimer의 유형.
        /// </summary>
        public DisclaimerType CheckType
        {
            get { return _checkType; }
        }
        #endregion

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="checkType">
        /// 확인하려는 Disclaimer의 유형.
        /// </param>
        public AStoreDisclaimerArgs(DisclaimerType checkType)
        {
            _checkType = checkType;
        }
    }

    /// <summary>
    /// 메시지 박스 팝업을 Controller에서 요청하기 위한 Class.
    /// </summary>
    public partial class AStoreMessageBoxLayerPopupArgs : AStoreManagedArgs
    {
        #region Private Member Variables
        private string _title;
        private string _message;
        private MessageBoxButton _buttonType;
        private MessageBoxImage _iconType;
        private MessageBoxLayerPopupResultEventHandler _resultCallback;
        #endregion

        #region Properties
        /// <summary>
        /// 메시지 박송 창에서 보여질 제목.
        /// </summary>
        public string Title { get { return _title; } }

        /// <summary>
        /// 메시지 박스 창에서 보여질 메시지의 내용.
        /// </summary>
        public string Message { get { return _message; } }

        /// <summary>
        /// 메시지 박스 버튼의 종류.
        /// </summary>
        public MessageBoxButton ButtonType { get { return _buttonType; } }

        /// <summary>
        /// 메시지 박스 아이콘의 종류.
        /// </summary>
        public MessageBoxImage IconType { get { return _iconType; } }

        /// <summary>
        /// 메시지 박스 팝업 창에서 버튼을 눌렀을 때 반응에 대한 Callback Event Handler.
        /// </summary>
        public MessageBoxLayerPopupResultEventHandler ResultCallback { get { return _resultCallback; } }
        #endregion
        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="title">
        /// 메시지 박송 창에서 보여질 제목.
        /// </param>
        /// <param name="message">
        /// 메시지 박스 창에서 보여질 메시지의 내용.
        /// </param>
        /// <param name="buttonType">
        /// 메시지 박스 버튼의 종류.
        /// </param>
        /// <param name="iconType">
        /// 메시지 박스 아이콘의 종류.
        /// </param>
        /// <param name="resultCallback">
        /// 메시지 박스 팝업 창에서 버튼을 눌렀을 때 반응에 대한 Callback Event Handler.
        /// </param>
        public AStoreMessageBoxLayerPopupArgs(string title, string message, MessageBoxButton buttonType, MessageBoxImage iconType, MessageBoxLayerPopupResultEventHandler resultCallback)
        {
            _title = title;
            _message = message;
            _buttonType = buttonType;
            _iconType = iconType;
            _resultCallback = resultCallback;
        }
    }

    /// <summary>
    /// 메시지 박스 팝업을 Controller에서 요청하기 위한 Class.
    /// </summary>
    public sealed partial class AStoreMessageBoxLayerPopupExArgs : AStoreMessageBoxLayerPopupArgs
    {
        #region Private Member Variables
        private string _buttonText;
        #endregion

        #region Properties
        public string ButtonText { get { return _buttonText; } }
        #endregion
        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="title">
        /// 메시지 박송 창에서 보여질 제목.
        /// </param>
        /// <param name="message">
        /// 메시지 박스 창에서 보여질 메시지의 내용.
        /// </param>
        /// <param name="buttonText">
        /// 메시지 박스 버튼 내용.
        /// </param>
        /// <param name="iconType">
        /// 메시지 박스 아이콘의 종류.
        /// </param>
        /// <param name="resultCallback">
        /// 메시지 박스 팝업 창에서 버튼을 눌렀을 때 반응에 대한 Callback Event Handler.
        /// </param>
        public AStoreMessageBoxLayerPopupExArgs(string title, string message, string buttonText, MessageBoxImage iconType, MessageBoxLayerPopupResultEventHandler resultCallback)
            : base(title, message, MessageBoxButton.OK, iconType, resultCallback)
        {
            _buttonText = buttonText;
        }
    }

    /// <summary>
    /// RequestID can be changed after construction, while the model and service type cannot.
    /// UriStringDic starts empty for each instance.
    /// </summary>
    public partial class ModelLoadedEventArgs : EventArgs
    {
        protected int _requestID;
        public int RequestID { get { return _requestID; } set { _requestID = value; } }

        public AStoreServiceRequest ServiceType { get; private set; }
        public AStoreModelBase Model { get; private set; }

        public Dictionary<AStoreServiceRequest, string> UriStringDic = new Dictionary<AStoreServiceRequest, string>();

        public ModelLoadedEventArgs(int requestID, AStoreModelBase model, AStoreServiceRequest serviceType)
        {
            _requestID = requestID;
            Model = model;
            ServiceType = serviceType;
        }
    }
    /// <summary>
    /// Manager와 View간 통신을 위한 Argument Class의 기반 클래스.
    /// </summary>
    public abstract partial class AStoreMessageBoxArgs
    {
        /// <summary>
        /// 기본 생성자.
        /// </summary>
        protected AStoreMessageBoxArgs() { }
    }

    /// <summary>
    /// 국가변경 요청을 Controller에서 할 때 사용하는 Class.
    /// </summary>
    public partial class AStoreNextNationArgs : AStoreMessageBoxArgs
    {
        #region Private Member Variables
        private readonly string _nextNationName;
        #endregion

        #region Properties
        /// <summary>
        /// 다음 A-Store 국가 이름.
        /// </summary>
        public string NextNationName
        {
            get { return _nextNationName; }
        }
        #endregion

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="nextNationName">
        /// 다음 A-Store 국가 이름.
        /// </param>
        public AStoreNextNationArgs(string nextNationName)
        {
            _nextNationName = nextNationName;
        }
    }

    /// <summary>
    /// 국가변경 요청을 Controller에서 할 때 사용하는 Class.
    /// </summary>
    public sealed partial class AStoreCurrentAndNextNationArgs : AStoreNextNationArgs
    {
        #region Private Member Variables
        private readonly string _currentNationName;
        #endregion

        #region Properties
        /// <summary>
        /// 현재 A-Store 국가 이름.
        /// </summary>
        public string CurrentNationName
        {
            get { return _currentNationName; }
        }
        #endregion

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="currentNationName">
        /// 현재 A-Store 국가 이름.
        /// </param>
        /// <param name="nextNationName">
        /// 다음 A-Store 국가 이름.
        /// </param>
        public AStoreCurrentAndNextNationArgs(string currentNationName, string nextNationName)
            : base(nextNationName)
        {
            _currentNationName = currentNationName;
        }
    }

    /// <summary>
    /// PlatformVersion 확인 요청을 Controller에서 할 때 사용하는 Class.
    /// </summary>
    public sealed partial class AStoreCheckPlatformVerArgs : AStoreMessageBoxArgs
    {
        #region Private Member Variables
        private readonly string _platformName;
        private readonly string _platformVer;
        #endregion

        #region Properties
        public string PlatformName { get { return _platformName; } }
        public string PlatformVer { get { return _platformVer; } }
        #endregion

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="platformName">
        /// 플랫폼 이름.
        /// </param>
        /// <param name="platformVer">
        /// 플랫폼 버전.
        /// </param>
        public AStoreCheckPlatformVerArgs(string platformName, string platformVer)
        {
            _platformName = platformName;
            _platformVer = platformVer;
        }
    }
    #endregion Manager 통신을 위한 Argument Class

    #region Channel 통신을 위한 Argument Class
    /// <summary>
    /// Cinnamon Service Channel Job Handler의 Argument 타입을 위한 기반 클래스.
    /// </summary>
    public partial class AStoreRequestArgs : AStoreManagedArgs
    {
        #region Properties
        /// <summary>
        /// Each subclass overrides GenerateArgumentStrings and adds "&amp;name=value" pairs to the
        /// string it is given, then calls the base method. The base method replaces the first
        /// character with "?". For example, "&amp;galsaren=450" becomes "?galsaren=450". With no pairs the
        /// result is an empty string, so the request has no query part.
        /// </summary>
        public string GetArgumentStrings
        {
            get
            {
                return GenerateArgumentStrings(string.Empty);
            }
        }
        #endregion

        public AStoreRequestArgs()
        {
        }

        /// <summary>
        /// A non-empty args value is expected to start with "&amp;", because that first character
        /// is removed without being checked. Values are inserted as they are, with no URL encoding.
        /// </summary>
        protected virtual string GenerateArgumentStrings(string args)
        {
            string resultStrings = string.Empty;
            if (!string.IsNullOrEmpty(args))
            {
                // For example, "&voucherNum=A1&productId=P9" becomes
                // "?voucherNum=A1&productId=P9".
                resultStrings = string.Format("?{0}", args.Remove(0, 1));
            }

            return resultStrings;
        }
    }

    /// <summary>
    /// 국가변경 준비가 모두 완료된 후 Storemanager에 국가정보를 업데이트 하기 위한 Argument Class.
    /// </summary>
    public sealed partial class AStoreStoreNationInfoArgs : AStoreManagedArgs
    {
        #region Private Member Variables
        private string _storeGALSAREN;
        #endregion

        /// <summary>
        /// This carries the target store's GALSAREN to a StoreInit or StoreChange job.
        /// </summary>
        public string StoreGALSAREN
        {
            get { return _storeGALSAREN; }
        }

        public AStoreStoreNationInfoArgs(string storeGALSAREN)
        {
            _storeGALSAREN = storeGALSAREN;
        }
    }

    /// <summary>
    /// ServiceChannel에 간단한 정보를 요청할 때 사용하는
    /// </summary>
    public partial class AStoreSimpleArgs : AStoreManagedArgs
    {
        #region Properties
        /// <summary>
        /// Each constructor sets only one of the three values. The other two keep their defaults:
        /// 0, false and null.
        /// </summary>
        public int SimpleIntValue { get; set; }
        public bool SimpleBooleanValue { get; set; }
        public string SimpleStringValue { get; set; }
        #endregion
        public AStoreSimpleArgs()
        { }
        public AStoreSimpleArgs(int intVal)
        {
            SimpleIntValue = intVal;
        }
        public AStoreSimpleArgs(bool booleanVal)
        {
            SimpleBooleanValue = booleanVal;
        }
        public AStoreSimpleArgs(string strVal)
        {
            SimpleStringValue = strVal;
        }
    }

    /// <summary>
    /// 상품 구매를 위한 Argument Class.
    /// </summary>
    public sealed partial class AStorePurchaseArgs : AStoreManagedArgs
    {
        #region Private Member Variables
        private Product _purchaseProduct;
        #endregion

        #region Properties
        /// <summary>
        /// 구매를 진행할 상품의 개체.
        /// </summary>
        public Product PurchaseProduct
        {
            get { return _purchaseProduct; }
        }
        #endregion

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="purchaseProduct">
        /// 구매를 진행할 상품의 개체. 상품의 기본정보와 운영자 정보가 포함돼있다.
        /// </param>
        public AStorePurchaseArgs(Product purchaseProduct)
        {
            _purchaseProduct = purchaseProduct;
        }
    }

    /// <summary>
    /// 비밀번호 변경을 위한 Argument Class.
    /// </summary>
    public sealed partial class AStoreChangePasswordArgs : AStoreManagedArgs
    {
        #region Private Member Variables
        private string _emailId;
        private string _userId;
        private string _pw;
        private bool _nameAuthYn;
        private int _realAge;
        #endregion

        #region Properties
        /// <summary>
        /// 비밀번호 변경에 사용할 Email ID.
        /// </summary>
        public string EMailID
        {
            get { return _emailId; }
        }

        /// <summary>
        /// 비밀번호 변경에 사용할 User ID.
        /// </summary>
        public string UserID
        {
            get { return _userId; }
        }

        /// <summary>
        /// 변경할 새로운 비밀번호.
        /// </summary>
        public string PW
        {
            get { return _pw; }
        }

        /// <summary>
        /// 타 점검을 완료했는지 여부.
        /// </summary>
        public bool NameAuthYn
        {
            get { return _nameAuthYn; }
        }

        /// <summary>
        /// 타 점검팝업을 통해 받아온 나이.
        /// </summary>
        public int RealAge
        {
            get { return _realAge; }
        }
        #endregion

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="emailId">
        /// 비밀번호 변경에 사용할 Email ID.
        /// </param>
        /// <param name="userId">
        /// 비밀번호 변경에 사용할 User ID.
        /// </param>
        /// <param name="pw">
        /// 변경할 새로운 비밀번호.
        /// </param>
        /// <param name="nameAuthYn">
        /// 타 점검을 완료했는지 여부.
        /// </param>
        /// <param name="realAge">
        /// 타 점검팝업을 통해 받아온 나이.
        /// </param>
        public AStoreChangePasswordArgs(string emailId, string userId, string pw, bool nameAuthYn, int realAge)
        {
            _emailId = emailId;
            _userId = userId;
            _pw = pw;
            _nameAuthYn = nameAuthYn;
            _realAge = realAge;
        }
    }

    /// <summary>
    /// This carries the download items to be deleted in one request. The list is held by reference,
    /// not copied.
    /// </summary>
    public sealed partial class AStoreMyDownDeleteArgs : AStoreManagedArgs
    {
        #region Private Member Variables
        private List<DownloadStatusItem> _appList;
        #endregion

        #region Properties
        public List<DownloadStatusItem> AppList
        {
            get { return _appList; }
        }
        #endregion

        public AStoreMyDownDeleteArgs(List<DownloadStatusItem> appList)
        {
            _appList = appList;
        }
    }

    /// <summary>
    /// This carries the single download item whose properties are requested.
    /// </summary>
    public sealed partial class AStoreMyDownPropArgs : AStoreManagedArgs
    {
        #region Private Member Variables
        private DownloadStatusItem _item;
        #endregion

        #region Properties
        public DownloadStatusItem Item
        {
            get { return _item; }
        }
        #endregion

        public AStoreMyDownPropArgs(DownloadStatusItem item)
        {
            _item = item;
        }
    }
    #endregion

    #region Email 추천을 위한 Argument Class
    /// <summary>
    /// 메일 추천에 전송할 ISAPI 정보를 요청하기 위한 Argument Class.
    /// </summary>
    public sealed partial class AStoreEmailRecommendArgs : AStoreManagedArgs
    {
        #region Private Member Variables
        private Product _sendProduct;
        private string _description;
        #endregion

        #region Properties
        /// <summary>
        /// 추천할 상품 개체.
        /// </summary>
        public Product SendProduct
        {
            get { return _sendProduct; }
        }

        /// <summary>
        /// 추증할 상품에 대한 설명.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }
        #endregion

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="sendProduct">
        /// 추천할 상품 개체.
        /// </param>
        /// <param name="description">
        /// 추증할 상품에 대한 설명.
        /// </param>
        public AStoreEmailRecommendArgs(Product sendProduct, string description)
        {
            _sendProduct = sendProduct;
            _description = description;
        }
    }
    #endregion Email 추천을 위한 Argument Class

    #region RequestArgs
    public partial class AStoreGalsarenInfoRequestArgs : AStoreRequestArgs
    {
        private string _galsaren;
        public string GALSAREN
        {
            get
            {
                return _galsaren;
            }
            set
            {
                _galsaren = value;
            }
        }
        public AStoreGalsarenInfoRequestArgs(string galsaren)
        {
            _galsaren = galsaren;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultStrings = string.Empty;
            // When the GALSAREN is null or empty, the parameter is left out completely rather than sent
            // empty.
            if (string.IsNullOrEmpty(_galsaren))
            {
                resultStrings = args;
            }
            else
            {
                // For example, an GALSAREN of "450" with empty args gives "&galsaren=450", which the base
                // turns into "?galsaren=450".
                resultStrings = string.Format("{0}&{1}={2}", args, "galsaren", _galsaren);
            }
            return base.GenerateArgumentStrings(resultStrings);
        }
    }

    public class AStoreDeviceInfoRequstArgs : AStoreRequestArgs
    {
        private string _deviceId;
        public string DeviceId
        {
            get
            {
                return _deviceId;
            }
            set
            {
                _deviceId = value;
            }
        }
        public AStoreDeviceInfoRequstArgs()
        {
            // The parameterless constructor sets DeviceId to an empty string, so no deviceId
            // parameter is added.
            DeviceId = string.Empty;
        }
        public AStoreDeviceInfoRequstArgs(string deviceId)
        {
            DeviceId = deviceId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultStrings = string.Empty;
            // When DeviceId is null or empty, the parameter is left out. A DeviceId set later
            // through the property is used when the string is built.
            if (string.IsNullOrEmpty(DeviceId))
            {
                resultStrings = args;
            }
            else
            {
                resultStrings = string.Format("{0}&{1}={2}", args, "deviceId", DeviceId);
            }
            return base.GenerateArgumentStrings(resultStrings);
        }
    }

    public class AStoreShopInfoRequestArgs : AStoreRequestArgs
    {
        private string _shopId;
        public string ShopId
        {
            get
            {
                return _shopId;
            }
            set
            {
                _shopId = value;
            }
        }

        /// <summary>
        /// ShopId starts as null, so no shopId parameter is added until the property is set.
        /// </summary>
        public AStoreShopInfoRequestArgs()
        { }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultStrings = string.Empty;
            if (string.IsNullOrEmpty(ShopId))
            {
                resultStrings = args;
            }
            else
            {
                resultStrings = string.Format("{0}&{1}={2}", args, "shopId", ShopId);
            }
            return base.GenerateArgumentStrings(resultStrings);
        }
    }

    public sealed class AStoreCreateCouponArgs : AStoreRequestArgs
    {
        private string _voucherNum;
        private string _productId;

        public AStoreCreateCouponArgs(string voucherNum, string productId)
        {
            _voucherNum = voucherNum;
            _productId = productId;
        }

        /// <summary>
        /// Both values are always appended, even when they are null or empty. A null value produces
        /// "voucherNum=" with nothing after it.
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            string resultStrings = string.Format("{0}&{1}={2}&{3}={4}", args, "voucherNum", _voucherNum, "productId", _productId);
            return base.GenerateArgumentStrings(resultStrings);
        }
    }

    public sealed class AStoreCheckCashBalanceRequestArgs : AStoreRequestArgs
    {
        private string _paymentTypeId;
        private string _cashId;
        private string _cashPw;

        public string PaymentTypeId
        {
            get
            {
                return _paymentTypeId;
            }
            set
            {
                _paymentTypeId = value;
            }
        }

        public string CashId
        {
            get
            {
                return _cashId;
            }
            set
            {
                _cashId = value;
            }
        }

        public string CashPw
        {
            get
            {
                return _cashPw;
            }
            set
            {
                _cashPw = value;
            }
        }

        public AStoreCheckCashBalanceRequestArgs(string paymentTypeId, string cashId, string cashPw)
        {
            _paymentTypeId = paymentTypeId;
            _cashId = cashId;
            _cashPw = cashPw;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // All three fields are always appended in this order, and cashPw is sent as part of
            // the query string. The id and password are URL-encoded.
            string resultStrings = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}", args, "paymentTypeId", _paymentTypeId, "cashId", Uri.EscapeDataString(_cashId ?? string.Empty), "cashPw", Uri.EscapeDataString(_cashPw ?? string.Empty));
            return base.GenerateArgumentStrings(resultStrings);
        }
    }

    public sealed class AStoreRegisterPPCRequestArgs : AStoreRequestArgs
    {
        private string _paymentTypeId;
        private string _cardNum;
        private string _cardPw;
        private string _cardPrice;
        private string _cardCorpSeq;

        public string PaymentTypeId
        {
            get
            {
                return _paymentTypeId;
            }
            set
            {
                _paymentTypeId = value;
            }
        }

        public string CardNum
        {
            get
            {
                return _cardNum;
            }
            set
            {
                _cardNum = value;
            }
        }

        public string CardPw
        {
            get
            {
                return _cardPw;
            }
            set
            {
                _cardPw = value;
            }
        }

        public string CardPrice
        {
            get
            {
                return _cardPrice;
            }
            set
            {
                _cardPrice = value;
            }
        }

        public string CardCorpSeq
        {
            get
            {
                return _cardCorpSeq;
            }
            set
            {
                _cardCorpSeq = value;
            }
        }

        public AStoreRegisterPPCRequestArgs(string paymentTypeId, string cardNum, string cardPw, string cardPrice, string cardCorpSeq)
        {
            _paymentTypeId = paymentTypeId;
            _cardNum = cardNum;
            _cardPw = cardPw;
            _cardPrice = cardPrice;
            _cardCorpSeq = cardCorpSeq;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // All five card fields are always appended in this fixed order, and cardPw is sent as
            // part of the query string.
            string resultStrings = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}",
                args, "paymentTypeId", _paymentTypeId, "cardNum", _cardNum, "cardPw", _cardPw, "cardPrice", _cardPrice, "cardCorpSeq", _cardCorpSeq);
            return base.GenerateArgumentStrings(resultStrings);
        }
    }
    #endregion RequestArgs
}
