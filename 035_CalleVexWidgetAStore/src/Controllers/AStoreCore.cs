using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Threading;

using CalleVex.Common;
using CalleVex.Widget.AStore.ViewModels;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.StaticModels;
using CalleVex.Widget.AStore.Controllers.Engines;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Controllers.Commons;

using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// Store 에 대한 모델 데이터, 엔진 데이터, 상태값들을 가지고 있으며, View 윈도우 컨트롤을 통합적으로 제어하는 코어
    /// </summary>
    public abstract class AStoreCore
    {
        #region Events

        /// <summary>
        /// loading 이 완료된 model 이 발생하는 이벤트
        /// </summary>
        public event EventHandler<ModelLoadedEventArgs> ModelLoaded;

        /// <summary>
        /// log-in, log-out 과 같은 로그인 처리 시, View 쪽에서 수행을 위해 보내주는 이벤트
        /// </summary>
        public event EventHandler<LoginStateArgs> LoginStateChanged;

        /// <summary>
        /// Select Phone 다이얼로그 컨트롤 및 폰 선택이 완료되었을 때 발생하는 이벤트
        /// </summary>
        public event EventHandler<SelectedPhoneChangedArgs> SelectedPhoneChanged;

        /// <summary>
        /// WishList 아이템 삭제 완료 후 발생하는 이벤트
        /// </summary>
        public event EventHandler<ProcessCompleteEventArgs> WishItemDeleteCompleteChanged;
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Called by CheckAndLoadStoreCommon once the storeCommon reply has been parsed and handed
        /// to the model factory. It runs for every booting type except MarketingWebProductDetail,
        /// including the MarketingWebAutoSignUp case.
        /// </summary>
        protected abstract void InitializeStore();

        /// <summary>
        /// Called by CheckAndLoadStoreCommon instead of InitializeStore when
        /// CurrentAStoreBootingType is MarketingWebProductDetail at the moment storeCommon arrives.
        /// The booting type is reset straight after, so later storeCommon loads use
        /// InitializeStore.
        /// </summary>
        protected abstract void InitializeStoreForMarketingDetail();

        /// <summary>
        /// Called from every fatal startup check in WidgetStartProcess, from network errors the
        /// user does not retry, from a missing paid purchase argument and from AnonymousCallback.
        /// Each caller in this class returns right after calling it.
        /// </summary>
        protected abstract void CloseWidget();

        /// <summary>
        /// Called by UpdateSelectPhoneVM whenever the selected phone changes, except in
        /// MarketingWebProductDetail boot. CheckGetDownload also calls it when an update item
        /// downloads while the purchase history list page is on screen.
        /// </summary>
        public abstract void RefreshCurrentPage();

        /// <summary>
        /// CheckGetDownload uses the returned view model's type to decide whether the purchase
        /// history list page is the one currently shown.
        /// </summary>
        public abstract PageViewModelBase GetCurrentPageVM();

        /// <summary>
        /// Returns the user's choice. Callers branch on MessageBoxResult.OK, for example
        /// WidgetStartProcess sends the update event only when ConflictVersion returns OK, and
        /// DeleteApp deletes only on OK.
        /// </summary>
        public abstract MessageBoxResult MessageBoxPopup(AStoreMessageBoxNormal popupName);

        /// <summary>
        /// Variant that shows the message box over a given owner element.
        /// </summary>
        public abstract MessageBoxResult MessageBoxPopup(AStoreMessageBoxNormal popupName, FrameworkElement owner);

        /// <summary>
        /// String variant. Callers pass either detail text, such as the web error message with
        /// NetworkError or a resource string with ErrorMessage, or a count, as DeleteApp does with
        /// the number of selected apps.
        /// </summary>
        public abstract MessageBoxResult MessageBoxPopup(AStoreMessageBoxNormal popupName, String Message);

        /// <summary>
        /// Variant for boxes that need structured arguments. CallbackAutoLogin uses it with
        /// ConflictAcount and an AStoreCurrentAndNextNationArgs.
        /// </summary>
        public abstract MessageBoxResult MessageBoxPopup(AStoreMessageBoxEx popupName, AStoreMessageBoxArgs args);

        /// <summary>
        /// Opens a named popup without arguments. SignIn uses it for PrePaidCardSetting.
        /// </summary>
        public abstract void Popup(PopupName popupName);

        /// <summary>
        /// Opens a named popup with arguments. Callers use it for DeviceSelection, for CardSetting
        /// with continue and cancel callbacks, for SignIn carrying the job to resume after login,
        /// and for MyDownDeleteApps.
        /// </summary>
        public abstract void Popup(PopupName popupName, AStoreManagedArgs args);
        #endregion

        #region Object for direct using

        /// <summary>
        /// Widget 의 Debug 모드(실 서버 or 테스트 서버) 상태를 보여줌
        /// </summary>
        public Boolean IsTesting
        {
            get
            {
                // The null check keeps the property readable before StartEngines and after Dispose
                // clears the registry engine. In that case it reports false.
                if (_registryEngine == null)
                    return false;

                // WidgetStartProcess reads this so that a country list result code of "518" stops
                // startup only when IsTesting is false.
                return _registryEngine.IsTesting;
            }
        }

        /// <summary>
        /// Widget 의 지불 Debug 모드(실 서버 or 테스트 서버) 상태를 보여줌
        /// </summary>
        public Boolean IsPaymentTesting
        {
            get
            {
                // Same null guard as IsTesting: false whenever the registry engine is missing.
                if (_registryEngine == null)
                    return false;

                return _registryEngine.IsPaymentTesting;
            }
        }

        /// <summary>
        /// A-Store 전용 Web Data Engine Property
        /// </summary>
        internal AStoreWebDataEngine WebDataEngine
        {
            // Gives internal callers the private _webDataEngine. It returns null after Dispose, so
            // callers that keep using it must check.
            get { return _webDataEngine; }
        }

        /// <summary>
        /// 현재 Store 가 Disclaimer를 동의했는지 여부를 반환
        /// </summary>
        protected Boolean IsCurrentStoreCheckedDisclaimer
        {
            get
            {
                if (_registryEngine == null)
                    return false;

                // Agreement is looked up per pair of current GALSAREN and the disclaimerVersion
                // from StoreCommon. AgreeStoreDisclaimer stores exactly this pair.
                return _registryEngine.IsDisclaimerCheckedStore(this.CurrentGALSAREN, CommonResource.StoreCommon.disclaimerVersion);
            }
        }

        /// <summary>
        /// 이전 Store 의 GALSAREN Code 를 반환
        /// </summary>
        public String PreviousGALSAREN
        {
            get
            {
                // Unlike IsTesting, this and the following registry-backed properties have no null
                // check, so the registry engine must still exist when they are read.
                return _registryEngine.GetPreviousStoreGALSAREN;
            }
        }

        /// <summary>
        /// 현재 Store 가 가진 GALSAREN Code 를 반환
        /// </summary>
        public String CurrentGALSAREN
        {
            get
            {
                // Many requests read this to tag the store. After ChangeStore or BackStore it
                // returns whatever store the registry now treats as current.
                return _registryEngine.GetCurrentStoreGALSAREN;
            }
        }

        /// <summary>
        /// 현재 Store 가 가진 Web Server Address를 반환
        /// </summary>
        public String GetCurrentStoreAddress
        {
            get
            {
                // Null or empty means the registry holds no address for the current store.
                // WidgetStartProcess treats that as a store without service, ChangeStore as a
                // network error that reverts the switch.
                return _registryEngine.GetCurrentStoreUri;
            }
        }

        /// <summary>
        /// 현재 Store 가 가진 Web Nation Code를 반환
        /// </summary>
        protected String GetCurrentStoreNation
        {
            get
            {
                return _registryEngine.GetCurrentStoreNationCode;
            }
        }

        /// <summary>
        /// Kies OS 언어를 반환 (Widget localization 에 적용)
        /// </summary>
        protected String GetKiesLanguage
        {
            get
            {
                return _registryEngine.GetKiesLanguage;
            }
        }

        /// <summary>
        /// A-Store Core 가 각 모드에 따라 다르게 동작하기 위한 플래그
        /// </summary>
        protected AStoreBootingType CurrentAStoreBootingType
        {
            // The value lives in the registry engine rather than in this object.
            // CheckAndLoadStoreCommon reads it to pick the initialize step and then sets it to
            // MarketingWebStoreMain.
            get { return _registryEngine.CurrentAStoreBootingType; }
            set { _registryEngine.CurrentAStoreBootingType = value; }
        }

        /// <summary>
        /// 외부에서 파라메터를 받은 MarketingWeb Mode 에서 사용. 즉시 구매를 위한 ProductID
        /// </summary>
        protected String CurrentMarketingWebProductID
        {
            // Stored in the registry engine like the booting type, so it keeps its value for as
            // long as the registry does.
            get { return _registryEngine.CurrentMarketingWebProductID; }
            set { _registryEngine.CurrentMarketingWebProductID = value; }
        }

        /// <summary>
        /// 현재 Store 가 무료 Store 인지 확인
        /// </summary>
        public Boolean IsGlobalFreeStore
        {
            get
            {
                // When true, _modelFactory_GetStoreCommonCompleted skips auto-login and leaves
                // credit card payment disabled.
                return _registryEngine.IsGlobalFreeStore;
            }
        }

        /// <summary>
        /// Cached e-mail held in the registry engine. It is sent with UserPassword in the
        /// auto-login request and used again by CallbackAutoLogin for the SignIn job.
        /// </summary>
        public String UserEmail
        {
            get
            {
                return _registryEngine.CachedEmail;
            }
            set
            {
                _registryEngine.CachedEmail = value;
            }
        }

        /// <summary>
        /// A non-empty cached password is what triggers auto-login after storeCommon loads.
        /// CallbackAutoLogin clears it on result code "20", which ends further attempts.
        /// </summary>
        public String UserPassword
        {
            get
            {
                return _registryEngine.CachedPassword;
            }
            set
            {
                _registryEngine.CachedPassword = value;
            }
        }

        /// <summary>
        /// Set only by UserLogined and cleared by UserLogouted. It is also passed as the owner when
        /// downloaded apps are written to local data, and AddWishList checks it after opening the
        /// SignIn popup.
        /// </summary>
        public String CurrentUserID
        {
            get;
            private set;
        }

        /// <summary>
        /// Set and cleared together with CurrentUserID.
        /// </summary>
        public String CurrentUserPW
        {
            get;
            private set;
        }

        /// <summary>
        /// Filled from dataResource/shopId in the storeCommon reply. SetShopInfo copies it into
        /// shop-aware requests, except receipt and purchase detail requests that already carry
        /// their own shop ID.
        /// </summary>
        public String CurrentShopID
        {
            get;
            set;
        }

        /// <summary>
        /// An empty string until a phone is chosen or connected. SetSelectedDeviceInfo writes it
        /// into device-aware requests, and SignOut and CallbackInsertMyDeviceToMyPhoneList call
        /// Equals on it, so it must never be null.
        /// </summary>
        public String CurrentSelectedDeviceID
        {
            get;
            set;
        }

        /// <summary>
        /// Written from the selection arguments and again from the supported device list lookup in
        /// UpdateSelectPhoneVM, so the list value wins for user selections.
        /// </summary>
        public String CurrentSelectedDeviceGrpID
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from deviceName in the supported device list. UpdateSelectPhoneVM treats an empty
        /// name together with an empty image as a device it could not find.
        /// </summary>
        public String CurrentSelectedDeviceName
        {
            get;
            set;
        }

        /// <summary>
        /// Non-null only while a device is connected: set on Connected and cleared on Disconnected
        /// in _deviceEngine_AstoreDeviceChangedHandler. Install paths check it before talking to
        /// the phone, and CheckInstallPossibility fails at once when it is null.
        /// </summary>
        public AStoreDeviceInfo CurrentDeviceInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Tells DeviceConnected, UserSelected and Disconnected apart. Install events are ignored
        /// unless it is DeviceConnected; the sideloading handler also lets Disconnect and
        /// DeviceNotConnected errors through.
        /// </summary>
        public SelectedPhoneStatus CurrentSelectPhoneStatus
        {
            get
            {
                return _currentSelectPhoneStatus;
            }
            set
            {
                _currentSelectPhoneStatus = value;
            }
        }

        /// <summary>
        /// Written by SendLoginStateChanged. Setting it directly raises no LoginStateChanged event,
        /// so views learn of changes only through UserLogined and UserLogouted.
        /// </summary>
        public AStoreUserLoginState CurrentUserLoginState
        {
            get
            {
                return _userLoginState;
            }
            set
            {
                _userLoginState = value;
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Registry engine: store selection, cached credentials, local version, disclaimer records
        /// and booting type. Most properties above read through it.
        /// </summary>
        protected AStoreRegistryEngine _registryEngine = null;
        /// <summary>
        /// Local data engine: local app records, dim state, package extraction and temporary file
        /// cleanup.
        /// </summary>
        protected AStoreLocalDataEngine _localDataEngine = null;
        /// <summary>
        /// Device engine: raises the device state, install, sideloading and popup events handled
        /// below, and performs installs.
        /// </summary>
        protected AStoreDeviceEngine _deviceEngine = null;
        /// <summary>
        /// Private, so derived classes reach it only through WebDataEngine or RequestService.
        /// </summary>
        private AStoreWebDataEngine _webDataEngine = null;
        /// <summary>
        /// Model factory: turns reply XML into models and reports them through its Completed
        /// events, which this class turns into ModelLoaded.
        /// </summary>
        protected AStoreModelFactory _modelFactory = null;
        /// <summary>
        /// Side-loading engine: runs downloads to the PC and transfers to the phone, and reports
        /// back through the download and install callbacks.
        /// </summary>
        protected AStoreSideLoadingEngine _sideLoadingEngine = null;

        /// <summary>
        /// Closed and set to null whenever any device state event arrives.
        /// </summary>
        protected SubFrame _selectPhoneDialogSubFrame = null;

        /// <summary>
        /// Country list reply. WidgetStartProcess shows WaitingService and closes the widget while
        /// this is still null.
        /// </summary>
        protected XDocument _countryListXDoc = null;
        /// <summary>
        /// The searchDeviceStyle reply, stored by SetSupportedDevice. UpdateSelectPhoneVM does
        /// nothing until it is set.
        /// </summary>
        internal XDocument _supportedDeviceListXML = null;
        /// <summary>
        /// The storeCommon document captured by CheckAndLoadStoreCommon. It is passed to
        /// ConnectDevice and scanned for a default device's group in
        /// CallbackInsertMyDeviceToMyPhoneList.
        /// </summary>
        protected XDocument _supportedDeviceGroupListXML = null;
        /// <summary>
        /// Latest successful purchaseHistoryList reply. It becomes null after sign-out or a failed
        /// or unreadable reply; RefreshMyDownloads passes it to local data to mark updatable items.
        /// </summary>
        protected XDocument _updatedPurchaseHistoryListXML = null;
        /// <summary>
        /// Purchase arguments held while the card setting popup is open. DoPurchaseDownloadProcess
        /// resends them, and the cancel, failure and download paths set this back to null.
        /// </summary>
        protected AStorePaidPurchaseCompleteRequestArgs __pendingPurchaseJobArg = null;

        /// <summary>
        /// Filter, sort and search text for the MyDownloads list, changed by the sort, filter and
        /// search jobs. It starts as all items, most recently downloaded first, with no search
        /// text.
        /// </summary>
        private AStoreMyDownloadsArgs _myDownArgs = new AStoreMyDownloadsArgs(AStoreMyDownFilter.All, AStoreMyDownSort.RecentlyDownloaded, String.Empty);

        /// <summary>
        /// Install queue. Index 0 is always the job in progress, so every install and sideloading
        /// handler reads and removes the head.
        /// </summary>
        protected List<DownloadStatusItem> _installList = new List<DownloadStatusItem>();
        /// <summary>
        /// Downloads in flight. ShootWaitingItem starts another waiting job only while this holds
        /// at most one item.
        /// </summary>
        protected List<DownloadStatusItem> _downloadList = new List<DownloadStatusItem>();
        /// <summary>
        /// First-in first-out queue of purchases and re-downloads not started yet. Each entry holds
        /// its mode, status item and request arguments.
        /// </summary>
        protected List<AStoreWaitingItem> _downWaitingList2 = new List<AStoreWaitingItem>(); //다운시 대기 상황

        private SelectedPhoneStatus _currentSelectPhoneStatus;

        /// <summary>
        /// A new core starts logged out.
        /// </summary>
        private AStoreUserLoginState _userLoginState = AStoreUserLoginState.Logout;

        /// <summary>
        /// Wish item ID to delete once a purchase starts downloading. DoDownloadProcess consumes it
        /// and CallbackDeleteWishItem clears it.
        /// </summary>
        protected String _buyWishItemId = String.Empty;
        #endregion

        #region Constructors And Destructor
        /// <summary>
        /// A-Store Core를 초기화
        /// </summary>
        public AStoreCore()
        {
            // The engines must exist before InitializeHandlers subscribes to their events, so
            // these two calls keep this order.
            StartEngines();
            InitializeHandlers();

            // Credential and device fields start as empty strings rather than null, since later
            // code calls Equals on CurrentSelectedDeviceID and escapes it into queries.
            this.CurrentUserID = String.Empty;
            this.CurrentUserPW = String.Empty;

            this.CurrentSelectedDeviceID = String.Empty;
            this.CurrentSelectedDeviceGrpID = String.Empty;
            this.CurrentSelectedDeviceName = String.Empty;

            AStoreLogger.Information("AStoreCore is created.");
        }

        /// <summary>
        /// A-Store Core 를 제거
        /// </summary>
        ~AStoreCore()
        {
            // Only logs. Engines and event subscribers are released by Dispose, which callers must
            // invoke themselves.
            AStoreLogger.Information("AStoreCore is destroyed.");
        }

        /// <summary>
        /// A-Store Core 자원 해제
        /// </summary>
        public virtual void Dispose()
        {
            // The registry engine is only dropped, while the other engines are disposed. From here
            // on every registry-backed property without a null check throws.
            if (_registryEngine != null)
                _registryEngine = null;

            if (_localDataEngine != null)
            {
                _localDataEngine.Dispose();
                _localDataEngine = null;
            }

            if (_deviceEngine != null)
            {
                _deviceEngine.Dispose();
                _deviceEngine = null;
            }

            if (_webDataEngine != null)
            {
                _webDataEngine.Dispose();
                _webDataEngine = null;
            }

            if (_modelFactory != null)
            {
                _modelFactory.Dispose();
                _modelFactory = null;
            }

            if (_sideLoadingEngine != null)
            {
                _sideLoadingEngine.Dispose();
                _sideLoadingEngine = null;
            }

            // Removes every subscriber from each public event so views holding handlers no longer
            // get calls from this core.
            if (this.ModelLoaded != null)
            {
                // GetInvocationList returns a copy, so removing handlers while iterating over it
                // is allowed.
                foreach (Delegate d in this.ModelLoaded.GetInvocationList())
                {
                    EventHandler<ModelLoadedEventArgs> EH = (EventHandler<ModelLoadedEventArgs>)d;
                    this.ModelLoaded -= EH;
                }
            }

            // Same unsubscribe pattern for LoginStateChanged, then for the phone and wish list
            // events.
            if (this.LoginStateChanged != null)
            {
                foreach (Delegate d in this.LoginStateChanged.GetInvocationList())
                {
                    EventHandler<LoginStateArgs> EH = (EventHandler<LoginStateArgs>)d;
                    this.LoginStateChanged -= EH;
                }
            }

            if (this.SelectedPhoneChanged != null)
            {
                foreach (Delegate d in this.SelectedPhoneChanged.GetInvocationList())
                {
                    EventHandler<SelectedPhoneChangedArgs> EH = (EventHandler<SelectedPhoneChangedArgs>)d;
                    this.SelectedPhoneChanged -= EH;
                }
            }

            if (this.WishItemDeleteCompleteChanged != null)
            {
                foreach (Delegate d in this.WishItemDeleteCompleteChanged.GetInvocationList())
                {
                    EventHandler<ProcessCompleteEventArgs> EH = (EventHandler<ProcessCompleteEventArgs>)d;
                    this.WishItemDeleteCompleteChanged -= EH;
                }
            }
            AStoreLogger.Information("AStoreCore is disposed");
        }
        #endregion

        #region Store Initialize Process

        /// <summary>
        /// 국가 목록을 확인하고 Store 초기화를 시작
        /// </summary>
        protected void WidgetStartProcess()
        {
            AStoreLogger.Information("[AStoreCore] WidgetStartProcess() is start.");

            // The country list must be loaded before this runs. Without it no store can be chosen,
            // so the user sees WaitingService and the widget closes.
            if (_countryListXDoc == null)
            {
                AStoreLogger.Information("[AStoreCore] countryList XML is null.");
                MessageBoxPopup(AStoreMessageBoxNormal.WaitingService);
                CloseWidget();
                return;
            }

            String resultCode = String.Empty;
            // Starting values only; both are overwritten by the parse below, or the method returns
            // in the catch.
            String serverVersion = "9.9.9.9.9";

            try
            {
                // A missing element makes Element return null and .Value throw, which the catch
                // turns into the WaitingService exit.
                resultCode = _countryListXDoc.Root.Element("resultCode").Value;
                serverVersion = _countryListXDoc.Root.Element("astoreWidgetVersion").Value;
            }
            catch
            {
                AStoreLogger.Information("[AStoreCore] Cannot parse countryList.as (resultCode and version)");
                MessageBoxPopup(AStoreMessageBoxNormal.WaitingService);
                CloseWidget();
                return;
            }

            // Result code "518" ends startup with WaitingService unless IsTesting is true, in
            // which case startup continues.
            if (resultCode.Equals("518") && !IsTesting)
            {
                AStoreLogger.Information("[AStoreCore] result code is 518, and not testing mode.");
                MessageBoxPopup(AStoreMessageBoxNormal.WaitingService);
                CloseWidget();
                return;
            }

            // An empty version element reads without error, so it needs its own check before the
            // version comparison.
            if (String.IsNullOrEmpty(serverVersion))
            {
                AStoreLogger.Information("[AStoreCore] version is string.Empty or null");
                MessageBoxPopup(AStoreMessageBoxNormal.WaitingService);
                CloseWidget();
                return;
            }

            // When the server version is newer, the user is asked to update. OK sends a KiesUpdate
            // event to KiesMain, and the widget closes whatever the answer.
            if (IsOldVersionClient(serverVersion))
            {
                if (MessageBoxPopup(AStoreMessageBoxNormal.ConflictVersion) == MessageBoxResult.OK)
                {
                    // A DeviceUploadEventArgs instance carries the event; only Destination and
                    // EventName are set on it.
                    WidgetEventArgs updateArgs = new DeviceUploadEventArgs();
                    updateArgs.Destination = WidgetEventDestination.KiesMain;
                    updateArgs.EventName = WidgetEventName.KiesUpdate;
                    WidgetEventAgent.CallEvent(this, updateArgs);
                }

                CloseWidget();
                return;
            }

            try
            {
                // Registers the store list with the registry and points the web engine at the
                // current store's address. A malformed list ends startup with WaitingService.
                SetServiceCountryList(_countryListXDoc.Root.Element("serviceCountryList"));
            }
            catch
            {
                MessageBoxPopup(AStoreMessageBoxNormal.WaitingService);
                CloseWidget();
                return;
            }

            // No address for the current GALSAREN: on OK the country selection page opens in the
            // default browser, and the widget closes either way.
            if (String.IsNullOrEmpty(GetCurrentStoreAddress))
            {
                if (MessageBoxPopup(AStoreMessageBoxNormal.NotServiceStore) == MessageBoxResult.OK)
                {
                    Process.Start("http://www.appstore.example/common/selectCountry.as");
                }

                CloseWidget();
                return;
            }

            // Startup goes on asynchronously: the storeCommon reply is routed to
            // CheckAndLoadStoreCommon through GetServiceCallBackFunction.
            RequestService(AStoreServiceRequest.storeCommon, GetServiceCallBackFunction(AStoreServiceRequest.storeCommon), new AStoreGalsarenInfoRequestArgs() { GALSAREN = CurrentGALSAREN });
        }

        protected void LoadServiceCountryList(AStoreServiceRequest serviceType, Action<int, XDocument> requestCallback)
        {
            // Asks the web engine for a widget-common resource and hands the caller's callback
            // straight through. After Dispose it only logs and returns.
            AStoreLogger.Information("[AStoreCore] protected void LoadServiceContryList(AStoreServiceRequest serviceType, Action<XDocument> requestCallback)");

            if (_webDataEngine != null)
            {
                _webDataEngine.RequestWidgetCommon(serviceType, requestCallback);
                return;
            }

            AStoreLogger.Information("[AStoreCore] _webDataEngine == null... return");
        }

        /// <summary>
        /// 로컬 클라이언트 버전이 서버 버전보다 낮은지 확인
        /// </summary>
        protected Boolean IsOldVersionClient(String serverVersion)
        {
            // Compares dotted versions part by part from the left and reads exactly five numeric
            // parts from each string, so both need at least five. Example: local 1.2.3.4.5 against
            // server 1.2.4.0.0 is equal for two parts, then 3 < 4 returns true.
            String localVersion = _registryEngine.GetKiesLocalVersion;
            char[] separator = new char[] { '.' };
            String[] localParts = localVersion.Split(separator);
            String[] serverParts = serverVersion.Split(separator);

            // The first part that differs decides the answer, so later parts are never read once
            // one differs.
            for (int i = 0; i < 5; i++)
            {
                int localPart = int.Parse(localParts[i]);
                int serverPart = int.Parse(serverParts[i]);

                if (localPart < serverPart)
                    return true;

                if (localPart > serverPart)
                    return false;
            }

            // All five parts equal means the same version, which does not count as old.
            return false;
        }

        protected void SetServiceCountryList(XElement xEl)
        {
            // Builds a Country for each country element. The explicit string cast gives null for a
            // missing child, and ?? turns that into an empty string.
            List<Country> countryList = new List<Country>();

            foreach (XElement country in xEl.Elements("country"))
            {
                countryList.Add(new Country()
                {
                    GALSAREN = (String)country.Element("countryCode") ?? String.Empty,
                    Domain = (String)country.Element("countryDomain") ?? String.Empty,
                    StoreType = (String)country.Element("storeType") ?? String.Empty
                });
            }

            // The order matters: the registry must know the store list before
            // GetCurrentStoreAddress can return the current store's address for
            // InitializeRequestUri.
            _registryEngine.SetStoreInfo(countryList);
            _webDataEngine.InitializeRequestUri(GetCurrentStoreAddress);
        }

        protected void ChangeStore(String newGALSAREN)
        {
            // Switches the registry to the given GALSAREN and then points the web engine at the
            // new store. If the new store has no address the user sees NetworkError and BackStore
            // reverts the switch.
            _registryEngine.ChangeStoreInfo(newGALSAREN);

            if (String.IsNullOrEmpty(GetCurrentStoreAddress))
            {
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                BackStore();
                return;
            }

            _webDataEngine.InitializeRequestUri(GetCurrentStoreAddress);
        }

        protected void BackStore()
        {
            // Restores the previous store in the registry and points the web engine back at its
            // address; callers then request storeCommon again.
            _registryEngine.BackStoreInfo();
            _webDataEngine.InitializeRequestUri(GetCurrentStoreAddress);
        }

        protected void LoadLanguageResource(String resName)
        {
            // Entry into startup. When string resources are not loaded yet they are requested and
            // WidgetStartProcess runs later from _modelFactory_GetStringResourceCompleted;
            // otherwise startup begins now.
            if (!CommonResource.IsLoadedStringResource)
            {
                if (_webDataEngine != null)
                {
                    // The reply goes to the model factory, whose GetStringResourceCompleted event
                    // continues the startup chain; after Dispose the factory check drops it.
                    _webDataEngine.RequestLanguageResource(resName, new Action<int, XDocument>((requestID, param) =>
                    {
                        if (_modelFactory != null)
                            _modelFactory.GetStringResourceModel(requestID, param);
                    }));
                }
            }
            else
            {
                WidgetStartProcess();
            }
        }

        /// <summary>
        /// 선택된 폰 정보를 갱신하고 SelectedPhoneChanged 이벤트를 발생
        /// </summary>
        protected void UpdateSelectPhoneVM(SelectedPhoneChangedArgs args)
        {
            // Nothing happens until SetSupportedDevice has stored the device list, so a selection
            // made earlier is dropped.
            if (_supportedDeviceListXML == null)
                return;

            IEnumerable<XElement> deviceList = null;

            // State is written before parsing, so the status and IDs change even if the lookup
            // below fails.
            CurrentSelectPhoneStatus = args.SelectType;
            CurrentSelectedDeviceID = args.deviceId;
            CurrentSelectedDeviceGrpID = args.deviceGroupId;

            String deviceImg = String.Empty;
            SelectedPhoneChangedArgs changedArgs = null;

            try
            {
                // A reply without deviceList makes Element return null and Elements throw, which
                // is logged with the whole document and reported as NetworkError.
                deviceList = _supportedDeviceListXML.Root.Element("deviceList").Elements("device");
            }
            catch
            {
                AStoreLogger.Error("[AStoreCore] Parsing error - searchDeviceStyle.as");
                AStoreLogger.Information("\r\n" + _supportedDeviceListXML.Document.ToString());
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                return;
            }

            // UserSelected: look up name, group and image by deviceId in the supported list. If no
            // device matches, the device handler is called with NotSupported.
            if (args.SelectType == SelectedPhoneStatus.UserSelected)
            {
                foreach (XElement device in deviceList)
                {
                    if (device.Element("deviceId").Value.Equals(args.deviceId))
                    {
                        CurrentSelectedDeviceName = device.Element("deviceName").Value;
                        CurrentSelectedDeviceGrpID = device.Element("deviceGroupId").Value ?? String.Empty;
                        deviceImg = device.Element("deviceImg").Value;
                        break;
                    }
                }

                // Both values empty means no device with this ID was found in the supported list.
                if (deviceImg.Equals(String.Empty) && CurrentSelectedDeviceName.Equals(String.Empty))
                {
                    // Going through the device handler closes any open select-phone dialog and
                    // shows NotSupportedDevice.
                    _deviceEngine_AstoreDeviceChangedHandler(null, new AStoreDeviceEventArgs(AStoreDeviceIs.NotSupported, null));
                    return;
                }

                changedArgs = new SelectedPhoneChangedArgs(args.deviceId, args.deviceGroupId, CurrentSelectedDeviceName, deviceImg, args.SelectType);
            }
            else if (args.SelectType == SelectedPhoneStatus.DeviceConnected)
            {
                // DeviceConnected: the device list gives name and image, but the group ID passed
                // in with the args is kept.
                foreach (XElement device in deviceList)
                {
                    if (device.Element("deviceId").Value.Equals(args.deviceId))
                    {
                        CurrentSelectedDeviceName = device.Element("deviceName").Value;
                        CurrentSelectedDeviceGrpID = args.deviceGroupId;
                        deviceImg = device.Element("deviceImg").Value;
                        break;
                    }
                }

                if (deviceImg.Equals(String.Empty) && CurrentSelectedDeviceName.Equals(String.Empty))
                {
                    // A connected phone missing from the list is reported, then handled as a
                    // disconnection, which sets the status to UserSelected, clears
                    // CurrentDeviceInfo and refreshes MyDownloads.
                    MessageBoxPopup(AStoreMessageBoxNormal.NotSupportedDevice);
                    _deviceEngine_AstoreDeviceChangedHandler(null, new AStoreDeviceEventArgs(AStoreDeviceIs.Disconnected, null));
                    return;
                }

                changedArgs = new SelectedPhoneChangedArgs(args.deviceId, CurrentSelectedDeviceGrpID, CurrentSelectedDeviceName, deviceImg, args.SelectType);
            }
            else if (args.SelectType == SelectedPhoneStatus.Disconnected)
            {
                // Disconnected: no device ID or group, the all-search label, the default phone
                // image, and the args' _needReload flag passed on.
                changedArgs = new SelectedPhoneChangedArgs(String.Empty, String.Empty, CommonResource.StringResource.AllSearchStr, "pack://application:,,,/CalleVex.Widget.AStore;component/Images/DefaultPhone_03.png", args.SelectType, args._needReload);
            }

            try
            {
                // Product-detail boot skips the page refresh. If the refresh throws, the error is
                // logged and SelectedPhoneChanged is not raised.
                if (CurrentAStoreBootingType != AStoreBootingType.MarketingWebProductDetail)
                    RefreshCurrentPage();
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An error is occured while close A-Store widget.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                return;
            }

            // The delegate is copied first so a handler removed between the null check and the
            // call cannot cause a null call.
            EventHandler<SelectedPhoneChangedArgs> selectedPhoneChanged = SelectedPhoneChanged;

            if (selectedPhoneChanged != null)
            {
                // If SelectType matched none of the three handled values, subscribers receive null
                // arguments.
                selectedPhoneChanged(this, changedArgs);
            }
        }

        protected void AgreeStoreDisclaimer()
        {
            // Records agreement for the current GALSAREN and current disclaimer version, the same
            // pair IsCurrentStoreCheckedDisclaimer reads.
            _registryEngine.AddDisclaimerCheckedStore(CurrentGALSAREN, CommonResource.StoreCommon.disclaimerVersion);
        }

        protected void StoreInitalizeProcess(AStoreManagedArgs args)
        {
            // Only AStoreStoreNationInfoArgs switch the store; any other argument type leaves the
            // store and requests unchanged.
            AStoreStoreNationInfoArgs nationArgs = args as AStoreStoreNationInfoArgs;

            if (nationArgs != null)
            {
                // ChangeStore may revert to the previous store, so CurrentGALSAREN is read
                // afterwards for the storeCommon request.
                ChangeStore(nationArgs.StoreGALSAREN);
                RequestService(AStoreServiceRequest.storeCommon, GetServiceCallBackFunction(AStoreServiceRequest.storeCommon), new AStoreGalsarenInfoRequestArgs() { GALSAREN = CurrentGALSAREN });
            }
        }

        protected void StoreBackProcess()
        {
            // Returns to the previous store and reloads its storeCommon, which runs the initialize
            // chain again for that store.
            BackStore();
            RequestService(AStoreServiceRequest.storeCommon, GetServiceCallBackFunction(AStoreServiceRequest.storeCommon), new AStoreGalsarenInfoRequestArgs() { GALSAREN = CurrentGALSAREN });
        }

        /// <summary>
        /// WM, Symbian 기기에서 이전 구매/다운로드 작업이 진행중인지 확인
        /// </summary>
        protected Boolean CheckPrevPurchaseActionWM()
        {
            // Only a connected Windows_Mobile or Symbian device is checked; every other case
            // returns true.
            if (CurrentDeviceInfo != null && CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
            {
                AStorePlatformType platform = CurrentDeviceInfo.Platform;

                if (platform == AStorePlatformType.Windows_Mobile || platform == AStorePlatformType.Symbian)
                {
                    // Returns false while the side-loading engine is downloading or any status
                    // item is Ready, Download or Sideloading, so InstallApp refuses a new install.
                    if (_sideLoadingEngine.IsDownloadState())
                        return false;

                    foreach (DownloadStatusItem dsItem in DownloadManager.DownloadStatusViewModel.DownloadStatusItems)
                    {
                        if (dsItem.Status == SideLoadingStatus.Ready || dsItem.Status == SideLoadingStatus.Download || dsItem.Status == SideLoadingStatus.Sideloading)
                            return false;
                    }

                    // With nothing in progress the MyDownloads list is rebuilt with isAllDimmed
                    // set to true and the MyDownloads tab is shown, and the method still returns
                    // true so InstallApp goes on.
                    RefreshMyDownloads(_updatedPurchaseHistoryListXML, true);
                    AStoreStatic.AStoreManagerRef.ChangeTab(TabTypes.MyDownloads);
                }
            }

            return true;
        }

        /// <summary>
        /// 대기중인 목록 처리(다운로드/구매)
        /// </summary>
        protected void ShootWaitingItem()
        {
            // Called after nearly every download, purchase or install outcome to start the next
            // queued job; an empty queue returns at once.
            if (_downWaitingList2.Count == 0)
                return;

            // Starts a job only while at most one download is in flight, so up to two run at once.
            // Example: Count 1 passes and becomes 2; the next call returns until a finish handler
            // removes one.
            if (_downloadList.Count > 1)
                return;

            WaitingItemMode mode = _downWaitingList2[0].Mode;
            DownloadStatusItem item = _downWaitingList2[0].Item;
            AStoreRequestArgs arg = _downWaitingList2[0].Arg;

            // The item moves into _downloadList before the request is sent, so reply and
            // completion handlers can find and remove it.
            _downloadList.Add(item);
            _downWaitingList2.RemoveAt(0);

            // Opens the download status panel so the user sees the new job.
            StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.DownloadStatus;

            int requestID = 0;

            switch (mode)
            {
                case WaitingItemMode.FreeMode:
                    {
                        AStoreFreePurchaseCompleteRequestArgs freeArgs = arg as AStoreFreePurchaseCompleteRequestArgs;
                        // The request ID returned by the web engine is stored on the status item
                        // as its hash code. Reply handlers read hashCode from the XML and call
                        // GetItemFromHashCode to find this item again.
                        requestID = RequestService(AStoreServiceRequest.purchaseComplete, GetServiceCallBackFunction(AStoreServiceRequest.purchaseComplete), freeArgs);
                        DownloadManager.DownloadStatusViewModel.InsertHashCodeToDownloadItem(freeArgs.GetItemKey, requestID);
                    }
                    break;
                case WaitingItemMode.PaidMode:
                    {
                        AStorePaidPurchaseCompleteRequestArgs paidArgs = arg as AStorePaidPurchaseCompleteRequestArgs;

                        // The argument subtype picks the service: cyber cash and prepaid card have
                        // their own endpoints and anything else uses purchaseComplete. The subtype
                        // tests come first because a subtype also matches the non-null test. Every
                        // reply goes to CheckPurchaseComplete.
                        if (paidArgs is AStoreCyberCashPurchaseCompleteRequestArgs)
                        {
                            requestID = RequestService(AStoreServiceRequest.purchaseCyberCashComplete, GetServiceCallBackFunction(AStoreServiceRequest.purchaseComplete), paidArgs);
                        }
                        else if (paidArgs is AStorePrePaidPurchaseCompleteRequestArgs)
                        {
                            requestID = RequestService(AStoreServiceRequest.purchasePPCComplete, GetServiceCallBackFunction(AStoreServiceRequest.purchaseComplete), paidArgs);
                        }
                        else if (paidArgs != null)
                        {
                            requestID = RequestService(AStoreServiceRequest.purchaseComplete, GetServiceCallBackFunction(AStoreServiceRequest.purchaseComplete), paidArgs);
                        }
                        else
                        {
                            // A paid entry whose arguments are not paid purchase arguments shows
                            // NormalError and closes the widget.
                            MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                            CloseWidget();
                            return;
                        }

                        DownloadManager.DownloadStatusViewModel.InsertHashCodeToDownloadItem(paidArgs.GetItemKey, requestID);
                    }
                    break;
                case WaitingItemMode.ReDownMode:
                    {
                        AStoreReDownloadCompleteRequestArgs reDownArgs = arg as AStoreReDownloadCompleteRequestArgs;
                        // A re-download skips purchase completion and goes straight to the
                        // downLoad service, whose reply CheckGetDownload handles.
                        requestID = RequestService(AStoreServiceRequest.downLoad, GetServiceCallBackFunction(AStoreServiceRequest.downLoad), reDownArgs);
                        DownloadManager.DownloadStatusViewModel.InsertHashCodeToDownloadItem(reDownArgs.GetItemKey, requestID);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Initialize Methods

        /// <summary>
        /// 모든 엔진 인스턴스화 시작
        /// </summary>
        private void StartEngines()
        {
            // Each engine is created once per core here; Dispose disposes and nulls them.
            _registryEngine = new AStoreRegistryEngine();
            _localDataEngine = new AStoreLocalDataEngine();
            _deviceEngine = new AStoreDeviceEngine();
            _webDataEngine = new AStoreWebDataEngine();
            _modelFactory = new AStoreModelFactory();
            _sideLoadingEngine = new AStoreSideLoadingEngine();
        }

        /// <summary>
        /// 모든 이벤트 핸들러 등록
        /// </summary>
        private void InitializeHandlers()
        {
            // Device state events drive phone selection and MyDownloads refresh; install and
            // sideloading events advance _installList; popup events become dialogs or manager
            // jobs.
            _deviceEngine.AstoreDeviceChangedHandler += new AStoreDeviceChangedEventHandler(_deviceEngine_AstoreDeviceChangedHandler);
            _deviceEngine.RequestPopup += new AStorePopupEventHandler(_deviceEngine_RequestPopup);
            _deviceEngine.AStoreInstallHandler += new AStoreInstallEventHandler(_deviceEngine_AStoreInstallHandler);
            _deviceEngine.AStoreSideloadingHandler += new AStoreSideloadingEventHandler(_deviceEngine_AStoreSideloadingHandler);

            // Network errors and session loss from any request are handled in one place here.
            _webDataEngine.NetworkError += new EventHandler<AStoreNetworkErrorArgs>(_webDataEngine_NetworkError);
            _webDataEngine.SessionDisconnected += new EventHandler<EventArgs>(_webDataEngine_SessionDisconnected);

            _sideLoadingEngine.RequestPopup += new AStorePopupEventHandler(_sideLoadingEngine_RequestPopup);

            // Every model factory completion is forwarded as ModelLoaded by the handlers below.
            // The store common and string resource handlers also continue startup.
            _modelFactory.GetContinentListCompleted += new EventHandler<ContinentListArgs>(_modelFactory_GetContinentListCompleted);
            _modelFactory.GetStringResourceCompleted += new EventHandler<StringResourceArgs>(_modelFactory_GetStringResourceCompleted);
            _modelFactory.GetStoreCommonCompleted += new EventHandler<StoreCommonArgs>(_modelFactory_GetStoreCommonCompleted);
            _modelFactory.GetCategoryListCompleted += new EventHandler<CategoryListArgs>(_modelFactory_GetCategoryListCompleted);
            _modelFactory.GetWishListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetWishListCompleted);
            _modelFactory.GetWishListPanelCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetWishListPanelCompleted);
            _modelFactory.GetMainTopProductCompleted += new EventHandler<MainTopProductArgs>(_modelFactory_GetMainTopProductCompleted);
            _modelFactory.GetBannerListCompleted += new EventHandler<BannerListArgs>(_modelFactory_GetBannerListCompleted);
            _modelFactory.GetMainNewProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainNewProductListCompleted);
            _modelFactory.GetMainHotProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainHotProductListCompleted);
            _modelFactory.GetProductTop5ListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetProductTop5ListCompleted);
            _modelFactory.GetProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetProductListCompleted);
            _modelFactory.GetSubProductTop5ListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetSubProductTop5ListCompleted);
            _modelFactory.GetSubProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetSubProductListCompleted);
            _modelFactory.GetNewSeeAllListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetNewSeeAllListCompleted);
            _modelFactory.GetHotSeeAllListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetHotSeeAllListCompleted);
            _modelFactory.GetProductCompleted += new EventHandler<ProductArgs>(_modelFactory_GetProductCompleted);
            _modelFactory.GetAlsoBoughtCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetAlsoBoughtCompleted);
            _modelFactory.GetSearchResultListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetSearchResultListCompleted);
            _modelFactory.GetSearchResultCategoryListCompleted += new EventHandler<CategoryListArgs>(_modelFactory_GetSearchResultCategoryListCompleted);
            _modelFactory.GetPurchaseProductListCompleted += new EventHandler<PurchaseProductListArgs>(_modelFactory_GetPurchaseProductListCompleted);
            _modelFactory.GetPurchaseProductCompleted += new EventHandler<PurchaseProductArgs>(_modelFactory_GetPurchaseProductCompleted);
            _modelFactory.GetQuestionListCompleted += new EventHandler<QuestionListArgs>(_modelFactory_GetQuestionListCompleted);
            _modelFactory.GetQnADetailCompleted += new EventHandler<QnADetailArgs>(_modelFactory_GetQnADetailCompleted);
            _modelFactory.GetCouponListCompleted += new EventHandler<CouponListArgs>(_modelFactory_GetCouponListCompleted);
            _modelFactory.GetEligibleCouponProductListCompleted += new EventHandler<EligibleCouponProductListArgs>(_modelFactory_GetEligibleCouponProductListCompleted);
            _modelFactory.GetMemberProfileArgsCompleted += new EventHandler<MemberProfileArgs>(_modelFactory_GetMemberProfileArgsCompleted);
        }


        protected void _deviceEngine_AstoreDeviceChangedHandler(object sender, AStoreDeviceEventArgs args)
        {
            // Also called directly by UpdateSelectPhoneVM with a null sender. Any device event
            // first closes an open select-phone dialog.
            if (_selectPhoneDialogSubFrame != null)
            {
                _selectPhoneDialogSubFrame.Close();
                _selectPhoneDialogSubFrame = null;
            }

            if (args.DeviceStateIs == AStoreDeviceIs.Connected)
            {
                // Connected: adopt the device's ID, group and name, refresh MyDownloads, then
                // publish the selection through UpdateSelectPhoneVM.
                CurrentDeviceInfo = args.Info;

                CurrentSelectedDeviceID = args.Info.DeviceID;
                CurrentSelectedDeviceGrpID = args.Info.DeviceGroup;
                CurrentSelectedDeviceName = args.Info.DeviceName;

                // The refresh runs after CurrentDeviceInfo is set, so local data is evaluated
                // against the new device.
                RefreshMyDownloads();

                CurrentSelectPhoneStatus = SelectedPhoneStatus.DeviceConnected;
                // The image is left empty here; UpdateSelectPhoneVM fills it and the name from the
                // supported device list.
                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(CurrentDeviceInfo.DeviceID, CurrentDeviceInfo.DeviceGroup, CurrentDeviceInfo.DeviceName, String.Empty, CurrentSelectPhoneStatus));

                // Only a logged-in user's phone list is updated.
                // CallbackInsertMyDeviceToMyPhoneList handles the reply and may replace the
                // account's default device.
                if (CurrentUserLoginState == AStoreUserLoginState.Login)
                {
                    // My Phone List 서비스에 status=2. 요청을 보내 기기를 MyPhone 리스트에 추가한다.
                    _webDataEngine.Request(AStoreServiceRequest.myPhoneList, new Action<int, XDocument>(CallbackInsertMyDeviceToMyPhoneList), String.Format("?deviceId={0}", Uri.EscapeDataString(CurrentSelectedDeviceID ?? String.Empty)));
                }
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.Disconnected)
            {
                // Disconnected: the phone stays chosen as UserSelected with its last ID, group and
                // name, but CurrentDeviceInfo is cleared so install paths stop, and MyDownloads is
                // refreshed.
                CurrentSelectPhoneStatus = SelectedPhoneStatus.UserSelected;
                CurrentDeviceInfo = null;
                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(CurrentSelectedDeviceID, CurrentSelectedDeviceGrpID, CurrentSelectedDeviceName, String.Empty, CurrentSelectPhoneStatus));
                RefreshMyDownloads();
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.NotSupported)
            {
                //지원되지 않는 기기일 경우
                MessageBoxPopup(AStoreMessageBoxNormal.NotSupportedDevice);
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.InvalidConnection)
            {
                // InvalidConnection and AirPlaneMode only show a message; selection state is not
                // changed.
                MessageBoxPopup(AStoreMessageBoxNormal.InvalidConnection);
            }
            else if (args.DeviceStateIs == AStoreDeviceIs.AirPlaneMode)
            {
                //휴대폰 Airplane mode 실행
                MessageBoxPopup(AStoreMessageBoxNormal.AirPlaneModeError);
            }
        }

        #endregion

        #region AStoreDeviceEngine Event Handler Methods

        public void _deviceEngine_AStoreSideloadingHandler(object sender, AStoreSideloadingEventArgs args)
        {
            // Handles transfer of a package to the phone for the head of _installList. Events are
            // ignored unless a device is connected, except Disconnect and DeviceNotConnected
            // errors, which still clean up the queue.
            if (CurrentSelectPhoneStatus != SelectedPhoneStatus.DeviceConnected && args.Error != AStoreSideloadingError.DeviceNotConnected && args.Error != AStoreSideloadingError.Disconnect)
                return;

            // With no install job queued there is nothing to update.
            if (_installList.Count == 0)
                return;

            try
            {
                switch (args.Status)
                {
                    case AStoreSideloadingStatus.Sideloading:
                        {
                            if (_installList.Count != 0)
                            {
                                // Items from MyDownloads report progress × 2, others progress +
                                // 100, which places their transfer after the download part of the
                                // bar. Example: progress 40 gives 80 for a MyDownloads item and
                                // 140 otherwise.
                                if (_installList[0].IsFromMyDownloads)
                                    DownloadManager.UpdateDownloadValue(_installList[0].Key, args.Progress * 2);
                                else
                                    DownloadManager.UpdateDownloadValue(_installList[0].Key, args.Progress + 100);
                            }
                        }
                        break;
                    case AStoreSideloadingStatus.SideloadingSuccess:
                        {
                            // Temporary package files are deleted on success and on failure alike.
                            _localDataEngine.DeleteTempPackageFiles();
                            
                            // Only Windows_Mobile and Symbian finish here. For other platforms the
                            // item is completed in the InstallSuccess branch of
                            // _deviceEngine_AStoreInstallHandler.
                            if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                                || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                            {
                                DownloadManager.DownloadComplete(_installList[0].Key);
                                _installList.RemoveAt(0);
                                this.RefreshMyDownloads();
                            }
                        }
                        break;
                    case AStoreSideloadingStatus.SideloadingFail:
                        {
                            _localDataEngine.DeleteTempPackageFiles();
                            
                            if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                                || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                            {
                                // The head key is read before the removal so the error text goes
                                // to the failed item.
                                String key = _installList[0].Key;

                                if (_installList.Count != 0)
                                {
                                    _installList.RemoveAt(0);
                                }

                                if (args.Error == AStoreSideloadingError.Disconnect)
                                {
                                    DownloadManager.UpdateErrorMessage(key, CommonResource.StringResource.AQuavilorApps125);
                                    // The popup is queued on this thread's dispatcher at
                                    // background priority, so the handler finishes its queue work
                                    // before the message shows.
                                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => MessageBoxPopup(AStoreMessageBoxNormal.DisconnectError)));
                                }
                                else if (args.Error == AStoreSideloadingError.DeviceNotConnected)
                                {
                                    DownloadManager.UpdateErrorMessage(key, CommonResource.StringResource.AQuavilorApps157);
                                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => MessageBoxPopup(AStoreMessageBoxNormal.InvalidConnection)));
                                }
                                else if (args.Error == AStoreSideloadingError.LackMemory)
                                {
                                    AStoreLogger.Error("[AStoreCore] Failed to sideloading because memory is insufficient!");

                                    DownloadManager.UpdateErrorMessage(key, CommonResource.StringResource.AQuavilorApps127);
                                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => MessageBoxPopup(AStoreMessageBoxNormal.InsufficientMemoryError)));
                                }
                            }
                            else
                            {
                                // Other platforms: pop the head item, map the error to a status
                                // text and a popup, then continue with the next job.
                                DownloadStatusItem item = null;
                                if (_installList.Count != 0)
                                {
                                    item = _installList[0];
                                    _installList.RemoveAt(0);
                                }
                                else
                                    return;

                                String key = item.Key;
                                String errorMessage = String.Empty;
                                // Every case below assigns errPopup and errorMessage, which are
                                // used after the switch.
                                AStoreMessageBoxNormal errPopup;

                                switch (args.Error)
                                {
                                    case AStoreSideloadingError.UserCanceled:
                                        {
                                            errorMessage = CommonResource.StringResource.AQuavilorApps126;
                                            errPopup = AStoreMessageBoxNormal.UserCancelError;
                                        }
                                        break;
                                    case AStoreSideloadingError.Disconnect:
                                        {
                                            AStoreLogger.Error("[AStoreCore] Failed to sideloading because device is disconnected!");

                                            errorMessage = CommonResource.StringResource.AQuavilorApps125;
                                            errPopup = AStoreMessageBoxNormal.DisconnectError;

                                            // Disconnect, DeviceNotConnected, ExceedMaxAppCount
                                            // and LackMemory also mark every remaining queued
                                            // install complete through CloseWaitingInstallJobs.
                                            this.CloseWaitingInstallJobs();
                                        }
                                        break;
                                    case AStoreSideloadingError.DeviceNotConnected:
                                        {
                                            AStoreLogger.Error("[AStoreCore] Failed to sideloading because device is not connected!");

                                            errorMessage = CommonResource.StringResource.AQuavilorApps157;
                                            errPopup = AStoreMessageBoxNormal.InvalidConnection;

                                            this.CloseWaitingInstallJobs();
                                        }
                                        break;
                                    case AStoreSideloadingError.ExceedMaxAppCount:
                                        {
                                            AStoreLogger.Error("[AStoreCore] Failed to sideloading because exceeded max installation count!");

                                            errorMessage = CommonResource.StringResource.AQuavilorApps128;
                                            errPopup = AStoreMessageBoxNormal.ExceedMaxAppCountError;

                                            this.CloseWaitingInstallJobs();
                                        }
                                        break;
                                    case AStoreSideloadingError.LackMemory:
                                        {
                                            AStoreLogger.Error("[AStoreCore] Failed to sideloading because memory is insufficient!");

                                            errorMessage = CommonResource.StringResource.AQuavilorApps127;
                                            errPopup = AStoreMessageBoxNormal.InsufficientMemoryError;

                                            this.CloseWaitingInstallJobs();
                                        }
                                        break;
                                    case AStoreSideloadingError.RightsIssueError:
                                        {
                                            // RightsIssueError and DrmNetworkError fail only this
                                            // item; the rest of the queue goes on.
                                            errorMessage = CommonResource.StringResource.AQuavilorApps137;
                                            errPopup = AStoreMessageBoxNormal.LicenseFileError;

                                            AStoreLogger.Error("[AStoreCore] Failed to sideloading because license file is invalid!");
                                        }
                                        break;
                                    case AStoreSideloadingError.DrmNetworkError:
                                        {
                                            errorMessage = CommonResource.StringResource.CNetworkErrorDesc;
                                            errPopup = AStoreMessageBoxNormal.NetworkError;
                                        }
                                        break;
                                    default:
                                        {
                                            errorMessage = CommonResource.StringResource.FailedToInstall;
                                            errPopup = AStoreMessageBoxNormal.InstallError;
                                        }
                                        break;
                                }

                                // The status text is set first, then the MyDownloads row is
                                // reloaded from local data without hashing.
                                DownloadManager.UpdateErrorMessage(key, errorMessage);
                                RefreshMyDownloadsItem(item, false);

                                MessageBoxPopup(errPopup);
                            }

                            // Both platform branches reach this call and move on to the next
                            // install job.
                            DoNextInstallJob();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends handling after logging, and the queue is not advanced.
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                return;
            }
        }

        public void _deviceEngine_AStoreInstallHandler(object sender, AStoreInstallEventArgs args)
        {
            // Reacts to install progress and results for the head of _installList. Events that
            // arrive while no device is connected are ignored.
            if (this.CurrentSelectPhoneStatus != SelectedPhoneStatus.DeviceConnected) //현재 재접속이 안된 상태면...
                return;

            switch (args.Status)
            {
                case AStoreInstallStatus.Installing:
                    {
                        // Installing only relabels the head item. The list is indexed without a
                        // count check, so a job must be queued when this status arrives.
                        DownloadManager.UpdateDownloadStatus(_installList[0].Key, SideLoadingStatus.Install);
                    }
                    break;
                case AStoreInstallStatus.InstallSuccess:
                    {
                        if (_installList.Count == 0)
                            return;

                        // The head is captured before removal so its row can be refreshed after
                        // completion.
                        DownloadStatusItem item = _installList[0];
                        String key = _installList[0].Key;
                        _installList.RemoveAt(0);

                        DownloadManager.DownloadComplete(key);

                        // Windows_Mobile and Symbian clear the whole queue and rebuild the full
                        // list; other platforms refresh just this item.
                        if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                            || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian){
                            _installList.Clear();
                            this.RefreshMyDownloads();
                        }
                        else {
                            RefreshMyDownloadsItem(item, false);
                        }

                        // A logged-in user's purchase history is reloaded so update flags stay
                        // current. The same four arguments are used everywhere this list is
                        // fetched.
                        if (CurrentUserLoginState == AStoreUserLoginState.Login)
                        {
                            RequestService(AStoreServiceRequest.purchaseHistoryList, this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "02"));
                        }

                        // A finished install frees room for both a waiting download and the next
                        // install.
                        ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                        DoNextInstallJob();
                    }
                    break;
                case AStoreInstallStatus.InstallFail:
                    {
                        // Windows_Mobile and Symbian only handle Disconnect here, by marking and
                        // dropping the head; other errors leave the queue unchanged.
                        if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                            || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                        {
                            if (args.Error == AStoreInstallError.Disconnect)
                            {
                                DownloadManager.UpdateErrorMessage(_installList[0].Key, CommonResource.StringResource.AQuavilorApps125);
                                _installList.RemoveAt(0);
                            }
                        }
                        else
                        {
                            DownloadStatusItem item = null;

                            if (_installList.Count != 0)
                            {
                                item = _installList[0];
                                _installList.RemoveAt(0);
                            }

                            // The failed job must still be at the head of _installList, since its
                            // key is read here.
                            String key = item.Key;
                            AStoreMessageBoxNormal errPopup;
                            String errorMessage;
                            switch (args.Error)
                            {
                                case AStoreInstallError.Disconnect:
                                    {
                                        AStoreLogger.Error("[AStoreCore] Failed to install because device is disconnected!");
                                        errorMessage = CommonResource.StringResource.AQuavilorApps125;
                                        errPopup = AStoreMessageBoxNormal.DisconnectError;

                                        // Disconnect, DeviceNotConnected, LackMemory and
                                        // ExceedMaxAppCount also mark every remaining queued
                                        // install complete.
                                        this.CloseWaitingInstallJobs();
                                    }
                                    break;
                                case AStoreInstallError.DeviceNotConnected:
                                    {
                                        AStoreLogger.Error("[AStoreCore] Failed to install because device is not connected!");
                                        errorMessage = CommonResource.StringResource.AQuavilorApps157;
                                        errPopup = AStoreMessageBoxNormal.InvalidConnection;

                                        this.CloseWaitingInstallJobs();
                                    }
                                    break;
                                case AStoreInstallError.LackMemory:
                                    {
                                        AStoreLogger.Error("[AStoreCore] Failed to install because memory is insufficient!");
                                        errPopup = AStoreMessageBoxNormal.InsufficientMemoryError;
                                        errorMessage = CommonResource.StringResource.AQuavilorApps127;

                                        this.CloseWaitingInstallJobs();
                                    }
                                    break;
                                case AStoreInstallError.ExceedMaxAppCount:
                                    {
                                        AStoreLogger.Error("[AStoreCore] Failed to install because exceed max installation count!");
                                        errorMessage = CommonResource.StringResource.AQuavilorApps128;
                                        errPopup = AStoreMessageBoxNormal.ExceedMaxAppCountError;

                                        this.CloseWaitingInstallJobs();
                                    }
                                    break;
                                case AStoreInstallError.InstallingOtherApp:
                                    {
                                        // InstallingOtherApp, license and package errors fail only
                                        // this item; the queue goes on.
                                        errPopup = AStoreMessageBoxNormal.InstallingOtherAppError;
                                        errorMessage = CommonResource.StringResource.AQuavilorApps129;
                                    }
                                    break;
                                case AStoreInstallError.LicenseFileError:
                                    {
                                        AStoreLogger.Error("[AStoreCore] Failed to install because cannot receive DRM license or DRM license is invalid!");
                                        errPopup = AStoreMessageBoxNormal.LicenseFileError;
                                        errorMessage = CommonResource.StringResource.AQuavilorApps137;
                                    }
                                    break;
                                case AStoreInstallError.UnusableAppPackage:
                                    {
                                        AStoreLogger.Error("[AStoreCore] Failed to install because app package is unstable!");
                                        errPopup = AStoreMessageBoxNormal.UnsablePackageError;
                                        errorMessage = CommonResource.StringResource.AQuavilorApps135;
                                    }
                                    break;
                                case AStoreInstallError.Fail:
                                    {
                                        AStoreLogger.Error("[AStoreCore] Failed to install!");
                                        errPopup = AStoreMessageBoxNormal.InstallError;
                                        errorMessage = CommonResource.StringResource.FailedToInstall;
                                    }
                                    break;
                                default:
                                    {
                                        AStoreLogger.Error("[AStoreCore] Failed to install!");
                                        errPopup = AStoreMessageBoxNormal.InstallError;
                                        errorMessage = CommonResource.StringResource.FailedToInstall;
                                    }
                                    break;
                            }

                            // Status text first, then the row is reloaded from local data and the
                            // popup shown.
                            DownloadManager.UpdateErrorMessage(key, errorMessage);
                            this.RefreshMyDownloadsItem(item, false);
                            MessageBoxPopup(errPopup);
                        }

                        // Both platform paths then reload purchase history and advance the queues,
                        // as on success.
                        if(CurrentUserLoginState == AStoreUserLoginState.Login)
                        {
                            RequestService(AStoreServiceRequest.purchaseHistoryList, this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "02"));
                        }

                        ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                        DoNextInstallJob();
                    }
                    break;
            }


        }

        private void _deviceEngine_RequestPopup(object sender, AStorePopupBaseEventArgs args)
        {
            // Turns device engine popup requests into UI: the device selection popup, a
            // kill-process question, and the WM install progress job.
            switch (args.PopupIs)
            {
                case AStorePopupIs.Unknown:
                    break;
                case AStorePopupIs.DeviceSelection:
                    {
                        AStorePopupDeviceSelectionEventArgs castArgs = args as AStorePopupDeviceSelectionEventArgs;
                        // The engine's arguments are wrapped for the DeviceSelection popup.
                        AStoreDeviceSelectionArgs popArgs = new AStoreDeviceSelectionArgs(castArgs);
                        this.Popup(PopupName.DeviceSelection, popArgs);
                    }
                    break;
                case AStorePopupIs.ProcessAlive:
                    {
                        AStorePopupKillProcessEventArgs castedArgs = args as AStorePopupKillProcessEventArgs;

                        try
                        {

                            // The answer is sent back to the engine. On refusal the head install
                            // job is removed from both the status list and the queue, and
                            // MyDownloads is rebuilt.
                            if (MessageBoxPopup(AStoreMessageBoxNormal.KillProcess) == MessageBoxResult.OK)
                                castedArgs.CallbackIsKillToSender(true, castedArgs.ProductName);
                            else
                            {
                                castedArgs.CallbackIsKillToSender(false, castedArgs.ProductName);

                                if (_installList.Count > 0)
                                {
                                    DownloadManager.RemoveDownloadItem(_installList[0].Key);
                                    _installList.RemoveAt(0);
                                }
                                this.RefreshMyDownloads();
                            }
                        }
                        catch
                        {
                            // If showing the box or the callback throws, the engine is told not to
                            // kill, and the head job keeps its status entry but gets the message
                            // used for disconnect errors elsewhere.
                            castedArgs.CallbackIsKillToSender(false, castedArgs.ProductName);

                            if (_installList.Count > 0)
                            {
                                DownloadManager.UpdateErrorMessage(_installList[0].Key, CommonResource.StringResource.AQuavilorApps125);

                                _installList.RemoveAt(0);
                            }
                            this.RefreshMyDownloads();
                        }
                    }
                    break;
                case AStorePopupIs.InstallWM:
                    {
                        AStoreWMProgressPopupEventArgs castedArgs = args as AStoreWMProgressPopupEventArgs;

                        // Becomes the OneClickInstallWM manager job with the product name. The
                        // base DoManagerJob switch has no case for it, so only an override acts on
                        // it.
                        DoManagerJob(AStoreManagerJob.OneClickInstallWM, null, new AStoreProgressPopupArgs(castedArgs.ProductName));
                    }
                    break;
                default:
                    break;
            }
        }

        private void _sideLoadingEngine_RequestPopup(object sender, AStorePopupBaseEventArgs args)
        {
            // Same pattern for the side-loading engine: WebDownloadWM becomes a manager job
            // carrying the document, item, URI and callback, which the base DoManagerJob switch
            // also has no case for.
            switch (args.PopupIs)
            {
                case AStorePopupIs.Unknown:
                    break;
                case AStorePopupIs.WebDownloadWM:
                    {
                        AStoreWebDownProgressPopupEventArgs castedArg = args as AStoreWebDownProgressPopupEventArgs;
                        DoManagerJob(AStoreManagerJob.WebDownloadWM, null, new AStoreWebDownloadProgressPopupArgs(castedArg.XDocDownload, castedArg.Item, castedArg.DownUri, castedArg.Callback));
                    }
                    break;
                default:
                    break;
            }
        }

        private void _webDataEngine_NetworkError(object sender, AStoreNetworkErrorArgs e)
        {
            // Unsubscribes first so further errors while the box is open raise no more boxes; it
            // subscribes again only when the user retries.
            _webDataEngine.NetworkError -= new EventHandler<AStoreNetworkErrorArgs>(_webDataEngine_NetworkError);

            MessageBoxResult result = MessageBoxResult.None;

            // The box is shown before the status is examined, so every network error is reported
            // to the user.
            result = MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, e.ErrorMessage);

            switch (e.NetworkErrorStatus)
            {
                case WebExceptionStatus.Success:
                    {
                        // Only the Success status offers a retry: OK calls StoreInitalizeProcess
                        // with the current GALSAREN; anything else closes the widget.
                        if (result == MessageBoxResult.OK)
                        {
                            AStoreSimpleArgs args = new AStoreSimpleArgs();
                            args.SimpleStringValue = CurrentGALSAREN;

                            StoreInitalizeProcess(args);

                            _webDataEngine.NetworkError += new EventHandler<AStoreNetworkErrorArgs>(_webDataEngine_NetworkError);
                        }
                        else
                            CloseWidget();
                    }
                    break;

                // Every other status closes the widget, and the handler stays unsubscribed.
                case WebExceptionStatus.NameResolutionFailure: //리졸빙에서 에러...
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.PipelineFailure:
                case WebExceptionStatus.RequestCanceled:
                case WebExceptionStatus.ProtocolError:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.TrustFailure:
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.ServerProtocolViolation:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.Pending:
                case WebExceptionStatus.Timeout:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                case WebExceptionStatus.UnknownError:
                default:
                    {
                        CloseWidget();
                    }
                    break;
            }
        }

        private void _webDataEngine_SessionDisconnected(object sender, EventArgs e)
        {
            // Loss of the server session logs the user out locally, returns to the home page and
            // then tells the user.
            UserLogouted();
            AStoreStatic.AStoreManagerRef.NavigateHome();

            MessageBoxPopup(AStoreMessageBoxNormal.SessionDisconnect);
        }
        #endregion


        #region Property

        /// <summary>
        /// Payment availability flags, recomputed each time storeCommon loads.
        /// </summary>
        public Boolean IsEnableCyberCash
        {
            get;
            private set;
        }

        public Boolean IsEnablePrepaidCard
        {
            get;
            private set;
        }

        public Boolean IsEnableCreditCard
        {
            get;
            private set;
        }
        #endregion

        #region AStoreModelFactory Loaded Event Handler

        private void _modelFactory_GetStoreCommonCompleted(object sender, StoreCommonArgs e)
        {
            // Runs when the storeCommon model is ready: tries auto-login, recomputes the payment
            // flags, then raises ModelLoaded.
            if (!this.IsGlobalFreeStore)
            {
                // Auto-login is tried only on stores that are not global free stores and only when
                // a password is cached; the reply goes to CallbackAutoLogin.
                if (!String.IsNullOrEmpty(_registryEngine.CachedPassword))
                {
                    // E-mail and password are escaped for the query string, and null becomes an
                    // empty string.
                    _webDataEngine.Request(AStoreServiceRequest.login, this.CallbackAutoLogin, string.Format("?Id={0}&password={1}", Uri.EscapeDataString(UserEmail ?? String.Empty), Uri.EscapeDataString(UserPassword ?? String.Empty)));
                }
            }

            // For store "460", cyber cash and prepaid card availability come from the purchase
            // methods in StoreCommon, and credit card stays off.
            if (CurrentGALSAREN.Equals("460"))
            {
                //중국에서만 항상 CyberCash나 PrepaidCard의 사용여부를 확인
                this.IsEnableCyberCash = false;
                this.IsEnablePrepaidCard = false;
                this.IsEnableCreditCard = false;

                foreach (PurchaseMethod pm in CommonResource.StoreCommon.PurchaseMethods)
                {
                    switch (pm.PurchaseMethodType)
                    {
                        // Type "04" sets cyber cash and "05" prepaid card: any infos enable it, an
                        // empty list disables it, and a null list leaves the false set above.
                        // Other types are ignored.
                        case "04":
                            {
                                if (pm.PurchaseMethodInfos == null)
                                    break;
                                if (pm.PurchaseMethodInfos.Count() > 0)
                                    this.IsEnableCyberCash = true;
                                else
                                    this.IsEnableCyberCash = false;
                            }
                            break;
                        case "05":
                            {
                                if (pm.PurchaseMethodInfos == null)
                                    break;
                                if (pm.PurchaseMethodInfos.Count() > 0)
                                    this.IsEnablePrepaidCard = true;
                                else
                                    this.IsEnablePrepaidCard = false;
                            }
                            break;
                    }
                }
            }
            else
            {
                // Every other store can enable only credit card, and only when it is not a global
                // free store.
                this.IsEnableCreditCard = this.IsGlobalFreeStore ? false : true;
                this.IsEnableCyberCash = false;
                this.IsEnablePrepaidCard = false;
            }

            // ModelLoaded carries the request ID and the result so a view can match it to its own
            // request.
            this.ShootModelLoaded<StoreCommon>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.storeCommon));
        }

        private void _modelFactory_GetStringResourceCompleted(object sender, StringResourceArgs e)
        {
            // Publishes the string resources, then starts WidgetStartProcess; this completes the
            // start that LoadLanguageResource left for later.
            this.ShootModelLoaded<StringResource>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.stringResources));

            this.WidgetStartProcess();
        }

        /// <summary>
        /// Each handler below forwards the built model together with the service type it answers,
        /// which is how ModelLoaded listeners tell the results apart.
        /// </summary>
        private void _modelFactory_GetCategoryListCompleted(object sender, CategoryListArgs e)
        {
            this.ShootModelLoaded<CategoryList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.categoryList));
        }

        private void _modelFactory_GetContinentListCompleted(object sender, ContinentListArgs e)
        {
            this.ShootModelLoaded<ContinentList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.footerNationality));
        }

        private void _modelFactory_GetMainTopProductCompleted(object sender, MainTopProductArgs e)
        {
            // Top products carry two lists, free and paid, so TopModelLoadedEventArgs is used
            // instead of the plain arguments.
            this.ShootModelLoaded<ProductList>(new TopModelLoadedEventArgs(e.RequestID, e.TopFreeList, e.TopPaidList, AStoreServiceRequest.mainTopProduct));
        }

        private void _modelFactory_GetMainHotProductListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainFeatured));
        }

        private void _modelFactory_GetMainNewProductListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainNewProduct));
        }

        private void _modelFactory_GetBannerListCompleted(object sender, BannerListArgs e)
        {
            this.ShootModelLoaded<BannerList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainBanner));
        }

        private void _modelFactory_GetSearchResultListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.searchResultIndexList));
        }

        private void _modelFactory_GetSearchResultCategoryListCompleted(object sender, CategoryListArgs e)
        {
            this.ShootModelLoaded<CategoryList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.searchResultCategoryList));
        }

        private void _modelFactory_GetEligibleCouponProductListCompleted(object sender, EligibleCouponProductListArgs e)
        {
            this.ShootModelLoaded<EligibleCouponList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.eligibleCouponList));
        }

        private void _modelFactory_GetProductCompleted(object sender, ProductArgs e)
        {
            this.ShootModelLoaded<Product>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.productDetail));
        }

        private void _modelFactory_GetAlsoBoughtCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.alsoBoughtProduct));
        }

        private void _modelFactory_GetProductListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.categoryProductList));
        }

        private void _modelFactory_GetProductTop5ListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.categoryProductTop5List));
        }

        private void _modelFactory_GetSubProductListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.subCategoryProductList));
        }

        private void _modelFactory_GetSubProductTop5ListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.subCategoryProductTop5List));
        }

        private void _modelFactory_GetNewSeeAllListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainNewProductSeeAll));
        }

        private void _modelFactory_GetHotSeeAllListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.mainFeaturedSeeAll));
        }

        private void _modelFactory_GetMemberProfileArgsCompleted(object sender, MemberProfileArgs e)
        {
            this.ShootModelLoaded<MemberProfile>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.memberProfile));
        }

        private void _modelFactory_GetWishListCompleted(object sender, ProductListArgs e)
        {
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.wishList));
        }

        private void _modelFactory_GetWishListPanelCompleted(object sender, ProductListArgs e)
        {
            // Same ProductList type as the wish list page but tagged wishListControl, so the wish
            // list panel and the wish list page can tell their results apart.
            this.ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.wishListControl));
        }

        private void _modelFactory_GetPurchaseProductListCompleted(object sender, PurchaseProductListArgs e)
        {
            this.ShootModelLoaded<PurchaseProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.purchaseHistoryList));
        }

        private void _modelFactory_GetPurchaseProductCompleted(object sender, PurchaseProductArgs e)
        {
            this.ShootModelLoaded<PurchaseProduct>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.purchaseHistoryDetail));
        }

        private void _modelFactory_GetQuestionListCompleted(object sender, QuestionListArgs e)
        {
            this.ShootModelLoaded<QuestionList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.myQnaList));
        }

        private void _modelFactory_GetQnADetailCompleted(object sender, QnADetailArgs e)
        {
            this.ShootModelLoaded<QnA>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.myQnaView));
        }

        private void _modelFactory_GetCouponListCompleted(object sender, CouponListArgs e)
        {
            this.ShootModelLoaded<CouponList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.myCouponList));
        }
        #endregion

        /// <summary>
        /// User Login 메소드로, UserID, UserPassword 입력값만 받은 경우에는 Login으로 설정만 되고
        /// AStoreCore.CallbackAutoLogin 로 넘어가지 않는다
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        private void UserLogined(String email, String password)
        {
            // Stores the credentials for this session and raises LoginStateChanged. No server
            // request is made here; the login request itself is sent elsewhere.
            this.CurrentUserID = email;
            this.CurrentUserPW = password;

            SendLoginStateChanged(AStoreUserLoginState.Login);
        }

        /// <summary>
        /// User Logout 메소드
        /// </summary>
        private void UserLogouted()
        {
            // Clears the session credentials and raises LoginStateChanged with Logout; the cached
            // e-mail and password in the registry are not touched.
            this.CurrentUserID = String.Empty;
            this.CurrentUserPW = String.Empty;

            SendLoginStateChanged(AStoreUserLoginState.Logout);
        }

        /// <summary>
        /// 로그인 상태 변경을 EventHandler로 보내는 메소드
        /// </summary>
        /// <param name="loginState"></param>
        private void SendLoginStateChanged(AStoreUserLoginState loginState)
        {
            // The delegate is copied before the state change. The state is updated even when
            // nobody listens.
            EventHandler<LoginStateArgs> loginStatusChanged = LoginStateChanged;
            CurrentUserLoginState = loginState;

            LoginStateArgs e = new LoginStateArgs(loginState);

            if (loginStatusChanged != null)
            {
                loginStatusChanged(this, e);
            }
        }

        private void SetSupportedDevice(int requestID, XDocument xDoc)
        {
            // Callback for searchDeviceStyle: checks that device IDs can be read, keeps the
            // document and then starts device connection.
            List<String> supporedDeviceList = new List<string>();
            try
            {
                // An empty device list skips the loop, and the document is still stored.
                if (xDoc.Descendants("device").Count() > 0)
                {
                    foreach (XElement device in xDoc.Root.Element("deviceList").Elements("device"))
                    {
                        supporedDeviceList.Add(device.Element("deviceId").Value);
                    }
                }
            }
            catch (NullReferenceException nEx)
            {
                // A missing element becomes AStoreParsingException and any other failure
                // AStoreCloseException; both leave this callback, and the document is not stored.
                throw new AStoreParsingException(nEx.Message);
            }
            catch
            {
                throw new AStoreCloseException();
            }

            // Stored only after the parse succeeded; UpdateSelectPhoneVM waits for it.
            _supportedDeviceListXML = xDoc;

            // Device connection starts only now, once both storeCommon and the device list are
            // known, so device events can be resolved against them.
            _deviceEngine.ConnectDevice(_supportedDeviceGroupListXML);
        }

        private void CheckAndLoadStoreCommon(int requestID, XDocument xDoc)
        {
            // Callback for storeCommon: reads the shop ID and device group list, builds the model,
            // runs the initialize step and asks for the supported device list.
            try
            {
                this.CurrentShopID = xDoc.Root.Element("dataResource").Element("shopId").Value;

                // The Document property returns the whole storeCommon document, not only
                // deviceGroupList, which is why readers start at Root.Element("deviceGroupList").
                _supportedDeviceGroupListXML = xDoc.Root.Element("deviceGroupList").Document;
            }
            catch
            {
                // Any parse failure leaves as AStoreParsingException, and initialization does not
                // run.
                throw new AStoreParsingException();
            }

            if (_modelFactory != null)
            {
                // The model is requested first, then the initialize step chosen from the booting
                // type.
                this._modelFactory.GetStoreCommonModel(requestID, xDoc);
                if (this.CurrentAStoreBootingType == AStoreBootingType.MarketingWebAutoSignUp)
                    this.InitializeStore();
                else if (this.CurrentAStoreBootingType == AStoreBootingType.MarketingWebProductDetail)
                    this.InitializeStoreForMarketingDetail();
                else
                    this.InitializeStore();

                // The booting type is used once: later storeCommon loads after a store change or
                // back take the InitializeStore path.
                this.CurrentAStoreBootingType = AStoreBootingType.MarketingWebStoreMain;

                // The searchDeviceStyle reply goes to SetSupportedDevice, which starts device
                // connection.
                this.RequestService(AStoreServiceRequest.searchDeviceStyle, this.SetSupportedDevice, new AStoreRequestArgs());
            }
        }

        public void DoDownload(int requestID, XDocument xDoc)
        {
            // Public entry that handles a reply as a purchase completion.
            this.CheckPurchaseComplete(requestID, xDoc);
        }

        private Boolean CheckAvailableDiskSpace(String appSize)
        {
            // Checks the drive of the user's Personal folder for twice the app size, read as
            // kilobytes.
            DriveInfo driveInfo = null;
            double doubleCheckSize = 0;
            long fileSize = 0;


            try
            {

                String winDrive = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // The drive letter is the first character of the folder path.
                String winDriveLetter = winDrive.Substring(0, 1);
                driveInfo = new DriveInfo(winDriveLetter);
                // Invariant culture makes a dot decimal parse on any locale. A size that will not
                // parse reports no space.
                doubleCheckSize = double.Parse(appSize, System.Globalization.CultureInfo.InvariantCulture);
                // Example: appSize "1234.2" rounds up to 1235, doubles to 2470 KB, and needs
                // 2,529,280 bytes free.
                doubleCheckSize = Math.Ceiling(doubleCheckSize) * 2; //Double Check
                fileSize = (long)doubleCheckSize;
                if (driveInfo == null)
                {
                    AStoreLogger.Error(String.Format("[AStoreDeviceEngine] driveInfo is null!", doubleCheckSize));
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while check available drive space!");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                // Any exception reports not enough space, so the download does not start.
                return false;
            }

            long availableFreeSpace = driveInfo.AvailableFreeSpace;
            fileSize = fileSize * 1024; //fileSize숫자가 KB이기 때문에 1024를 곱함

            if (availableFreeSpace < fileSize)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Purchase is terminated because available disk space is insufficient!");
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Available disk space : {0} bytes", availableFreeSpace.ToString()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Download Action 에서 Check Purchase Complete 화면의 결과값을 처리
        /// </summary>
        /// <param name="xDoc">Print된 XML</param>
        private void CheckPurchaseComplete(int requestID, XDocument xDoc)
        {
            // Handles the purchase completion reply for the item whose hash code it carries.
            int resultCode = 0;
            int _hashCode = 0;
            DownloadStatusItem item = null;

            AStoreLogger.Information(xDoc.Document.ToString());

            try
            {
                // A normal reply has purchaseComplete as root with a resultCode; any other shape
                // ends in the catch.
                resultCode = int.Parse(xDoc.Element("purchaseComplete").Element("resultCode").Value);
            }
            catch
            {
                // A bare hashCode root or a commonError root is an error reply for a known
                // request: only that item fails, and the next waiting job starts.
                if (xDoc.Root.Name.LocalName.Equals("hashCode") || xDoc.Root.Name.LocalName.Equals("commonError"))
                {
                    // A hashCode root holds the code as its text; commonError has it in a child
                    // element.
                    if (xDoc.Root.Name.LocalName.Equals("hashCode"))
                        _hashCode = int.Parse(xDoc.Root.Value);
                    else if (xDoc.Root.Name.LocalName.Equals("commonError"))
                        _hashCode = int.Parse(xDoc.Root.Element("hashCode").Value);

                    item = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(_hashCode);

                    if (_downloadList.Contains(item))
                        _downloadList.Remove(item);

                    DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                    DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNetworkErrorDesc);

                    AStoreLogger.Error(String.Format("[AStoreCore] An exception occured while purchase complete {0} item", item.ProductName));

                    MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                    ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                }
                else
                {
                    // Unknown shape: no item can be identified, so all in-flight downloads are
                    // forgotten and every Ready item is cancelled and marked with the network
                    // error.
                    _downloadList.Clear();

                    foreach (DownloadStatusItem dsItem in DownloadManager.DownloadStatusViewModel.DownloadStatusItems)
                    {
                        if (dsItem.Status == SideLoadingStatus.Ready)
                        {
                            _sideLoadingEngine.DownloadCancel(dsItem.Key);

                            DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(dsItem.Key);
                            DownloadManager.UpdateErrorMessage(dsItem.Key, CommonResource.StringResource.CNetworkErrorDesc);
                        }
                    }

                    __pendingPurchaseJobArg = null;
                    AStoreLogger.Error(String.Format("[AStoreCore] An unknown exception occured while purchase complete!"));
                    MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                }
                return;
            }

            // Finds the item by the hash code its request was registered with in ShootWaitingItem
            // or DoPurchaseDownloadProcess.
            _hashCode = int.Parse(xDoc.Root.Element("hashCode").Value);
            item = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(_hashCode);

            switch (resultCode.ToString())
            {
                case "0": // CASE : Succeeded to purchase
                    {
                        // Success: a non-empty pgUri means payment setup comes first. The card
                        // popup continues with DoPurchaseDownloadProcess or cancels with
                        // DoDownloadCancelProcess.
                        StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.DownloadStatus;

                        // A missing pgUri element throws here, outside the try below.
                        String productInfoUri = xDoc.Root.Element("pgUri").Value ?? String.Empty;

                        try
                        {
                            if (!String.IsNullOrEmpty(productInfoUri))
                            {
                                AStoreLogger.Information("[AStoreCore] Credit card is not set. Popup credit card setting dialog.");
                                this.Popup(PopupName.CardSetting, new AStoreCreditCardSettingProcessArgs(productInfoUri, item.Key, (keyParam) => { this.DoPurchaseDownloadProcess(keyParam); }, () => { this.DoDownloadCancelProcess(); }));
                            }
                            else
                            {
                                //Download
                                AStoreLogger.Information("[AStoreCore] Call DoDownloadProcess() for download job.");
                                // With no payment step the download is requested straight away.
                                DoDownloadProcess(0, xDoc);
                            }
                        }
                        catch (Exception ex)
                        {
                            AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                            __pendingPurchaseJobArg = null;
                        }

                        // Runs after either branch, so another waiting job may start while the
                        // card popup is open.
                        ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                    }
                    break;
                case "1": // #Fail : Server internal error
                    {
                        // failCode "2" shows the card-cannot-be-used message, any other failCode a
                        // general error. Both drop the item from the in-flight list and
                        // MyDownloads and clear the pending purchase.
                        if (xDoc.Root.Element("failCode").Value.Equals("2"))
                        {
                            //신용카드 결제실패 수 증가
                            if (_downloadList.Contains(item))
                                _downloadList.Remove(item);
                            DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                            DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.EasyBuyCannotUsedCard);
                            __pendingPurchaseJobArg = null;
                            AStoreLogger.Information("[AStoreCore] Purchase fail because of invalid credit card!");
                            MessageBoxPopup(AStoreMessageBoxNormal.CreditCardCannotUsed);
                        }
                        else
                        {
                            if (_downloadList.Contains(item))
                                _downloadList.Remove(item);
                            DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                            DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNomalError);
                            __pendingPurchaseJobArg = null;
                            AStoreLogger.Information("[AStoreCore] Purchase fail because of invalid credit card!");
                            MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        }
                    }
                    break;
                case "5521": // Fail : Not enough balance in prepaid card
                    {
                        // Prepaid card failures use the general status text but their own message
                        // box text.
                        if (_downloadList.Contains(item))
                            _downloadList.Remove(item);
                        DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                        DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNomalError);
                        __pendingPurchaseJobArg = null;
                        AStoreLogger.Information("[AStoreCore] Purchase fail because of not enough balance in prepaid card!");
                        MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, CommonResource.StringResource.AQuavilorApps220);
                    }
                    break;
                case "5522": // Fail : Invalid prepaid card
                    {
                        if (_downloadList.Contains(item))
                            _downloadList.Remove(item);
                        DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                        DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNomalError);
                        __pendingPurchaseJobArg = null;
                        AStoreLogger.Information("[AStoreCore] Purchase fail because of invalid prepaid card!");
                        MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, CommonResource.StringResource.AQuavilorApps217);
                    }
                    break;
                default:
                    {
                        // Any other code fails the item the same way and reports a network error.
                        if (_downloadList.Contains(item))
                            _downloadList.Remove(item);
                        DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                        DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNomalError);
                        __pendingPurchaseJobArg = null;
                        AStoreLogger.Information("[AStoreCore] Purchase fail because of unknown or no result code!");
                        MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                    }
                    break;
            }
        }

        private void DoDownloadCancelProcess()
        {
            // Cancels a paid purchase waiting on payment: removes the first paid item still in
            // Ready state, then drops the pending purchase.
            ObservableCollection<DownloadStatusItem> DownloadItems = DownloadManager.DownloadStatusViewModel.DownloadStatusItems;
            foreach (DownloadStatusItem dsItem in DownloadItems)
            {
                // The price is parsed with invariant culture; items with price 0 and items past
                // Ready are skipped.
                if (double.Parse(dsItem.SellingPrice, System.Globalization.CultureInfo.InvariantCulture) != 0 && dsItem.Status == SideLoadingStatus.Ready)
                {
                    AStoreLogger.Information(String.Format("[AStoreCore] Remove {0} in Download Status.", dsItem.ProductName));

                    DownloadManager.RemoveDownloadItem(dsItem.Key);
                    // Only the first match is removed, whether or not it was in _downloadList.
                    if (!_downloadList.Contains(dsItem))
                        break;
                    _downloadList.Remove(dsItem);
                    break;
                }
            }

            __pendingPurchaseJobArg = null;
        }

        private void DoPurchaseDownloadProcess(String itemKey)
        {
            // Continue callback of the card setting popup.
            AStoreLogger.Information("[AStoreCore] DoPurchaseDownloadProcess() is started.");

            if (__pendingPurchaseJobArg != null)
            {
                // Resends the pending purchase with EasyBuySettlement "true". The reply goes to
                // DoDownloadProcess directly, not CheckPurchaseComplete, and its request ID
                // becomes the item's new hash code.
                __pendingPurchaseJobArg.EasyBuySettlement = "true";
                int requestID = RequestService(AStoreServiceRequest.purchaseComplete, this.DoDownloadProcess, __pendingPurchaseJobArg);

                DownloadManager.DownloadStatusViewModel.InsertHashCodeToDownloadItem(itemKey, requestID);
            }
            else
            {
                // With nothing pending there is nothing to resume, so the waiting paid item is
                // cancelled.
                DoDownloadCancelProcess();
            }

            AStoreLogger.Information("[AStoreCore] DoPurchaseDownloadProcess() is end.");
        }

        private void DoDownloadProcess(int requestID, XDocument xDoc)
        {
            // Turns a successful purchase reply into a download request: records the order ID,
            // deletes a bought wish item and sends downLoad.
            int hashCode = int.Parse(xDoc.Root.Element("hashCode").Value);
            DownloadStatusItem tempItem = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(hashCode);

            // The pending purchase is consumed whether or not parsing succeeds.
            __pendingPurchaseJobArg = null;

            String orderID = string.Empty;
            String productName = string.Empty;
            String downloadUri = string.Empty;
            String queryStrings = string.Empty;

            try
            {
                orderID = xDoc.Root.Element("orderId").Value ?? String.Empty;
                productName = xDoc.Root.Element("completeList").Element("productName").Value;

                downloadUri = AStoreParserUtil.ParseDownloadUri(xDoc);
                // Only the query part of the download URI is forwarded. Example: "path?a=1&b=2"
                // gives "a=1&b=2"; a URI without '?' throws and cancels the download.
                queryStrings = downloadUri.Split('?')[1];
            }
            catch
            {
                AStoreLogger.Error("[AStoreCore] Parsing error - purchaseComplete.as");
                AStoreLogger.Information(String.Format("[AStoreCore] Call DoDownloadCancelProcess for cancel download job({0}.", orderID));
                DoDownloadCancelProcess();
                return;
            }

            // The order ID goes on the in-flight entry with the same hash code.
            for (int i = 0; i < _downloadList.Count; i++)
            {
                if (_downloadList[i].HashCode == hashCode)
                {
                    _downloadList[i].OrderID = orderID;
                    break;
                }
            }

            StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.DownloadStatus;

            List<String> wishDel = null;
            // A purchase started from the wish list deletes that wish item through the
            // DeleteWishList job.
            if (!String.IsNullOrEmpty(_buyWishItemId))
            {
                wishDel = new List<string>();
                wishDel.Add(_buyWishItemId);

                this.DoManagerJob(AStoreManagerJob.DeleteWishList, null, new AStoreDeleteWishListRequestArgs(wishDel));

                _buyWishItemId = String.Empty;
            }

            // Device ID and IMEI are sent as empty strings.
            String deviceID = String.Empty;
            String imei = String.Empty;

            AStoreDownloadRequestArgs appDownload = new AStoreDownloadRequestArgs(queryStrings, tempItem.Key, this.CurrentGALSAREN, deviceID, imei);
            // The new request ID replaces the hash code so CheckGetDownload can find the item.
            hashCode = RequestService(AStoreServiceRequest.downLoad, this.GetServiceCallBackFunction(AStoreServiceRequest.downLoad), appDownload);

            DownloadManager.DownloadStatusViewModel.InsertHashCodeToDownloadItem(tempItem.Key, hashCode);
        }

        private void CheckInstall(int requestID, XDocument xDoc)
        {
            // Handles the install reply: success marks the item installed in local data and
            // extracts the package for the device; any failure marks the item, drops it from the
            // queue and schedules the next jobs.
            DownloadStatusItem item = null;
            int _hashCode = 0;
            int resultCode = 0;

            // An error-shaped reply (bare hashCode or commonError) identifies the item but carries
            // no result code.
            if (xDoc.Root.Name.LocalName.Equals("hashCode") || xDoc.Root.Name.LocalName.Equals("commonError"))
            {
                if (xDoc.Root.Name.LocalName.Equals("hashCode"))
                    _hashCode = int.Parse(xDoc.Root.Value);
                else if (xDoc.Root.Name.LocalName.Equals("commonError"))
                    _hashCode = int.Parse(xDoc.Root.Element("hashCode").Value);

                item = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(_hashCode);
                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNetworkErrorDesc);

                if (_installList.Contains(item))
                    _installList.Remove(item);

                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                // The next jobs are queued on the UI dispatcher so they run after this callback
                // returns.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));

                return;
            }

            _hashCode = int.Parse(xDoc.Root.Element("hashCode").Value);
            item = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(_hashCode);

            try
            {
                resultCode = int.Parse(xDoc.Root.Element("resultCode").Value);
                // orderId must exist for the reply to be accepted; its value is not used.
                String key = xDoc.Root.Element("orderId").Value;
            }
            catch
            {
                AStoreLogger.Error("[AStoreCore] Parsing error - install.as");

                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNetworkErrorDesc);

                if (_installList.Contains(item))
                    _installList.Remove(item);

                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));

                return;
            }


            switch (resultCode)
            {
                case 0:     //Success
                    {
                        // A success reply for an unknown hash code is handled as a network error.
                        if (item == null)
                        {
                            if (_installList.Contains(item))
                                _installList.Remove(item);

                            MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                            Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));
                        }
                        else
                        {

                            try
                            {
                                String productId = item.ProductId;
                                // An item the user cancelled in the meantime stops here without a
                                // message.
                                if (item.Status == SideLoadingStatus.Cancel)
                                    break;

                                String downKey = item.Key;
                                // The status becomes Sideloading only if the item is still in the
                                // status list.
                                for (int i = 0; i < DownloadManager.DownloadStatusViewModel.DownloadStatusItems.Count; i++)
                                {
                                    if (downKey.Equals(DownloadManager.DownloadStatusViewModel.DownloadStatusItems[i].Key))
                                    {
                                        DownloadManager.UpdateDownloadStatus(downKey, SideLoadingStatus.Sideloading);
                                        break;
                                    }
                                }

                                RefreshMyDownloadsItem(item, true);

                                // The device left between request and reply: fail with the
                                // disconnect message and move on.
                                if (this.CurrentDeviceInfo == null)
                                {
                                    AStoreLogger.Error("[AStoreCore] Device is disconnected while install process.");
                                    MessageBoxPopup(AStoreMessageBoxNormal.DisconnectError);

                                    if (_installList.Contains(item))
                                        _installList.Remove(item);

                                    DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps125);

                                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));

                                    break;
                                }

                                // Adds the ".app" suffix when missing, checked without case.
                                // Example: "C:\p\game" becomes "C:\p\game.app"; "Game.APP" is
                                // kept.
                                if (!item.AppPath.ToLower().EndsWith(".app"))
                                    item.AppPath = item.AppPath + ".app";

                                // Local data records the app as installed for the device IMEI and
                                // returns the updated item for the status list.
                                item = _localDataEngine.UpdateStatusToInstalled(item, this.CurrentDeviceInfo.IMEI);
                                DownloadManager.UpdateItemStatusToInstalled(item);

                                // Extraction works on the head of _installList, not on item;
                                // CallbackExtractPackage then installs the result.
                                _localDataEngine.ExtractPackage(_installList[0], this.CurrentDeviceInfo.Platform, this.CallbackExtractPackage);
                            }
                            catch (Exception ex)
                            {
                                AStoreLogger.Error("[AStoreCore] Exception is occured while prepare install!");
                                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);

                                MessageBoxPopup(AStoreMessageBoxNormal.DisconnectError);

                                if (_installList.Contains(item))
                                    _installList.Remove(item);

                                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps125);

                                Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));

                                break;
                            }

                            // Windows_Mobile and Symbian rebuild the whole list; other platforms
                            // refresh this item.
                            if (this.CurrentDeviceInfo != null)
                            {
                                if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                               || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                                {
                                    this.RefreshMyDownloads();
                                }
                                else
                                {
                                    RefreshMyDownloadsItem(item, true);
                                }
                            }
                            else
                            {
                                RefreshMyDownloadsItem(item, true);
                            }
                        }
                    }
                    break;

                case 2:     //Connection device not support
                    {
                        // Result 2: the connected device cannot take this app.
                        DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNotSupportConnDevice);


                        if (_installList.Contains(item))
                            _installList.Remove(item);

                        MessageBoxPopup(AStoreMessageBoxNormal.NotSupportedApp);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));
                    }
                    break;

                case 1:     //Server error
                default:    //Unknown Error
                    {
                        // Result 1 and unknown codes fail the item with the network error.
                        DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNetworkErrorDesc);

                        if (_installList.Contains(item))
                            _installList.Remove(item);

                        MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));
                    }
                    break;
            }
        }

        private void CallbackExtractPackage(String path)
        {
            // Receives the extracted package path for the head install job. A path with no file
            // fails the head job with a file error and moves on.
            if (!File.Exists(path))
            {
                AStoreLogger.Error(String.Format("[AStoreCore] {0} path is not exist!", path));

                String key = _installList[0].Key;

                DownloadManager.UpdateErrorMessage(key, CommonResource.StringResource.CFileError);

                if (_installList.Contains(_installList[0]))
                    _installList.Remove(_installList[0]);

                MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, CommonResource.StringResource.CFileError);

                Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));

                return;
            }

            // After Dispose the device engine is null, and the job stays at the head.
            if (_deviceEngine == null)
                return;

            if (!String.IsNullOrEmpty(path))
            {
                // Installs to internal storage with the head item's name, type, size and app ID on
                // the current device; results come back through the install and sideloading
                // events.
                _deviceEngine.DoInstall(path, _installList[0].ProductName, TargetVolume.InternalStorage, _installList[0].ApplType, this.CurrentDeviceInfo, _installList[0].RealAppSize, _installList[0].AppId);
            }
            else
            {
                String key = _installList[0].Key;
                DownloadManager.UpdateErrorMessage(key, CommonResource.StringResource.CFileError);

                if (_installList.Contains(_installList[0]))
                    _installList.Remove(_installList[0]);

                MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, CommonResource.StringResource.CFileError);

                Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); DoNextInstallJob(); }));
            }
        }

        private void CheckGetDownload(int requestID, XDocument xDoc)
        {
            // Handles the downLoad reply: validates it, checks disk space, updates or creates
            // status items for each downInfo entry and hands them to the side-loading engine.
            DownloadStatusItem currentItem = null;
            DownloadStatusItem item = null;
            String downloadUri = string.Empty;
            int currentHashCode = 0;
            String resultCode = string.Empty;

            // An error-shaped reply fails only that item and moves the queue on.
            if (xDoc.Root.Name.LocalName.Equals("hashCode") || xDoc.Root.Name.LocalName.Equals("commonError"))
            {
                if (xDoc.Root.Name.LocalName.Equals("hashCode"))
                    currentHashCode = int.Parse(xDoc.Root.Value);
                else if (xDoc.Root.Name.LocalName.Equals("commonError"))
                    currentHashCode = int.Parse(xDoc.Root.Element("hashCode").Value);

                item = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(currentHashCode);

                if (_downloadList.Contains(item))
                    _downloadList.Remove(item);

                DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNetworkErrorDesc);
                AStoreLogger.CriticalError("[AStoreCore] Response of download.as is null");

                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                return;
            }

            AStoreLogger.Information("[AStoreCore] Response of download.as is below");
            AStoreLogger.Information("\r\n" + xDoc.Document.ToString());


            currentHashCode = int.Parse(xDoc.Root.Element("hashCode").Value);
            item = DownloadManager.DownloadStatusViewModel.GetItemFromHashCode(currentHashCode);

            resultCode = String.Empty;

            try
            {
                // Only result "0" with a readable download URI goes on; any other code is shown to
                // the user with the code appended.
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            downloadUri = AStoreParserUtil.ParseSingleDownloadUri(xDoc);
                            if (String.IsNullOrEmpty(downloadUri))
                                throw new Exception();
                        }
                        break;
                    default:
                        {
                            throw new Exception();
                        }
                }
            }
            catch
            {
                AStoreLogger.CriticalError("[AStoreCore] Parsing error - downUri in download.as");

                if (_downloadList.Contains(item))
                    _downloadList.Remove(item);

                DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                // Example text: the network error description, a line break, then "Error Code : 3"
                // for result "3".
                DownloadManager.UpdateErrorMessage(item.Key, String.Format("{0}\r\nError Code : {1}", CommonResource.StringResource.CNetworkErrorDesc, resultCode));

                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, String.Format("{0}\r\nError Code : {1}", CommonResource.StringResource.CNetworkErrorDesc, resultCode));

                ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)

                return;

            }

            int downInfoCount = 0;
            String availableDevice = String.Empty;

            // One downInfo per product: the first is the requested item, later ones are bundled
            // products.
            foreach (XElement xDownInfo in xDoc.Root.Element("downList").Elements("downInfo"))
            {
                downInfoCount++;

                String productId = string.Empty;
                String appId = String.Empty;
                String appVersion = String.Empty;
                String productName = string.Empty;
                String categoryName = string.Empty;
                String sellerName = string.Empty;
                String sellingPrice = string.Empty;
                String version = string.Empty;
                String contentImgSmall = string.Empty;
                String fileSize = string.Empty;
                String orderID = string.Empty;
                String downDate = string.Empty; //시간이 중복된 것을 방지.
                String realAppSize = String.Empty;

                try
                {
                    downloadUri = xDownInfo.Element("downUri").Value;

                    productId = xDownInfo.Element("productId").Value;
                    appId = xDownInfo.Element("appId").Value ?? String.Empty;
                    appVersion = xDownInfo.Element("version").Value ?? String.Empty;
                    productName = xDownInfo.Element("productName").Value;
                    categoryName = xDownInfo.Element("categoryName").Value;
                    sellerName = xDownInfo.Element("sellerName").Value;
                    sellingPrice = xDownInfo.Element("sellingPrice").Value;

                    version = xDownInfo.Element("productVersion").Value;
                    contentImgSmall = xDownInfo.Element("contentImgSmall").Value;
                    fileSize = xDownInfo.Element("fileSize").Value;

                    //Integrity 용 설치 필요용량
                    realAppSize = xDownInfo.Element("installSize").Value ?? String.Empty;

                    // The order ID comes from the root and is shared by all entries.
                    orderID = xDoc.Root.Element("orderId").Value;

                    downDate = String.Empty;

                    // Disk space is checked per entry; a shortfall fails the requested item and
                    // stops processing the remaining entries.
                    if (CheckAvailableDiskSpace(fileSize) == false)
                    {
                        if(_downloadList.Contains(item))
                            _downloadList.Remove(item);

                        DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                        DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps164);

                        MessageBoxPopup(AStoreMessageBoxNormal.InsufficientDiskSpace);

                        ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)

                        return;
                    }

                    // Only the first entry's availableDevice is read; bundled entries reuse it.
                    if (downInfoCount == 1)
                        availableDevice = xDownInfo.Element("availableDevice").Value;

                    // Bundled entries get the current time in yyyyMMddHHmmss form as their
                    // download date; the first keeps an empty one.
                    if (downInfoCount > 1)
                        downDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                }
                catch
                {
                    if (_downloadList.Contains(item))
                        _downloadList.Remove(item);
                    DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                    DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNetworkErrorDesc);

                    AStoreLogger.CriticalError("[AStoreCore] Parsing error - downUri in download.as");
                    AStoreLogger.Information(xDownInfo.Document.ToString());

                    MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                    ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)

                    return;
                }

                if (downInfoCount == 1)
                {
                    // The first entry updates the existing status item found by hash code; without
                    // one processing stops.
                    currentItem = item;

                    if (currentItem == null)
                    {
                        AStoreLogger.Error("[AStoreCore] Can't find item in Download Status!");
                        return;
                    }

                    // An update download refreshes the purchase history page if it is shown and
                    // reloads the history list when logged in.
                    if (currentItem.UpdateYn)
                    {
                        AStoreLogger.Information(String.Format("[AStoreCore] {0}({1}/{2}) is update item.", productName, productId, orderID));

                        PageViewModelBase currentPageVM = GetCurrentPageVM();
                        if (currentPageVM is PurchaseHistoryListViewModel)
                            RefreshCurrentPage();

                        if (CurrentUserLoginState == AStoreUserLoginState.Login)
                        {
                            RequestService(AStoreServiceRequest.purchaseHistoryList, this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "02"));
                        }
                    }

                    currentItem.OrderID = orderID;
                    currentItem.Version = version;
                    currentItem.FileSize = fileSize;
                    currentItem.AvailableDevice = availableDevice;
                    currentItem.AppId = appId;
                    currentItem.AppVersion = appVersion;
                    currentItem.RealAppSize = realAppSize;

                    // The image is set only the first time an item is hashed.
                    if (!currentItem.IsHashed)
                    {
                        currentItem.IsHashed = true;
                        currentItem.ContentImgSmall = contentImgSmall;
                    }

                    // Writing the object back into the observable collection raises a replace
                    // notification for bound views.
                    for (int i = 0; i < DownloadManager.DownloadStatusViewModel.DownloadStatusItems.Count; i++)
                    {
                        if (DownloadManager.DownloadStatusViewModel.DownloadStatusItems[i].Key.Equals(currentItem.Key))
                            DownloadManager.DownloadStatusViewModel.DownloadStatusItems[i] = currentItem;
                    }
                }
                else
                {
                    // Bundled entries become new native-app status items in Ready state with their
                    // own unique key.
                    currentItem = new DownloadStatusItem();
                    currentItem.ProductId = productId;
                    currentItem.AppId = appId;
                    currentItem.AppVersion = appVersion;
                    currentItem.ProductName = productName;
                    currentItem.CategoryName = categoryName;
                    currentItem.ContentImgSmall = contentImgSmall;
                    currentItem.SellerName = sellerName;
                    currentItem.Version = version;
                    currentItem.DownloadDate = downDate;
                    currentItem.SellingPrice = sellingPrice;
                    currentItem.FileSize = fileSize;
                    currentItem.AvailableDevice = availableDevice;
                    currentItem.OrderID = orderID;
                    currentItem.RealAppSize = realAppSize;
                    currentItem.ApplType = AStoreApplType.Native_App;
                    currentItem.SetUniqueKey();
                    currentItem.Status = SideLoadingStatus.Ready;

                    DownloadManager.Add(currentItem);

                    AStoreLogger.Information(String.Format("[AStoreCore] {0}({1}/{2}) is bundled product.", productName, productId, orderID));
                }

                // With a device connected, bundled entries only download, and the main item is
                // installed if CheckInstallPossibility passes.
                if (this.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
                {
                    if (downInfoCount > 1)
                    {
                        AStoreLogger.Information(String.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as download mode.", productName, productId, orderID));
                        _sideLoadingEngine.AddDownloadItem(xDoc, currentItem, downloadUri, (param) => { this.CallbackDownload(param); });
                    }
                    else if (CheckInstallPossibility(currentItem))
                    {
                        AStoreLogger.Information(String.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as install mode.", productName, productId, orderID));

                        // Windows_Mobile and Symbian use AddItem, other platforms
                        // AddSideLoadingItem; both report to CallbackInstall.
                        if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                            || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                        {
                            _sideLoadingEngine.AddItem(xDoc, currentItem, downloadUri, (param) => { this.CallbackInstall(param); });
                        }
                        else
                        {
                            _sideLoadingEngine.AddSideLoadingItem(xDoc, currentItem, downloadUri, (param) => { this.CallbackInstall(param); });
                        }
                    }
                    else
                    {
                        // Not installable on this device: drop it from in-flight downloads and
                        // refresh its row; CheckInstallPossibility has already shown why.
                        if (_downloadList.Contains(item))
                            _downloadList.Remove(item);

                        DownloadManager.MyDownloadsViewModel.RefreshMyDownloadsItem(item);
                    }
                }
                else
                {
                    // No connected device: the package is only downloaded.
                    AStoreLogger.Information(String.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as download mode.", productName, productId, orderID));
                    _sideLoadingEngine.AddDownloadItem(xDoc, currentItem, downloadUri, (param) => { this.CallbackDownload(param); });
                }

                // A re-download processes only its first entry.
                if (currentItem.IsReDownload)
                    break;
            }

            // After hand-off the next waiting job may start.
            ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
        }

        private void CallbackDownload(SideLoadingJob sideLoadingJob)
        {
            // Download-only completion from the side-loading engine: records the app in local
            // data, or fails or cancels the item.
            if (sideLoadingJob == null || sideLoadingJob.Item == null)
            {
                AStoreLogger.Error("[AStoreCore] Received SideLoadingJob is null!");
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                return;
            }

            if (sideLoadingJob.Item.Status == SideLoadingStatus.Error)
            {
                DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(sideLoadingJob.Item.Key);

                if (_downloadList.Contains(sideLoadingJob.Item))
                    _downloadList.Remove(sideLoadingJob.Item);

                AStoreLogger.Error(String.Format("[AStoreCore] {0} is terminated by network error.", sideLoadingJob.Item.ProductName));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                return;
            }

            if (sideLoadingJob.Item.Status == SideLoadingStatus.Cancel)
            {
                if (_downloadList.Contains(sideLoadingJob.Item))
                    _downloadList.Remove(sideLoadingJob.Item);

                // A cancelled item is removed from the in-flight list and then relabelled Error.
                sideLoadingJob.Item.Status = SideLoadingStatus.Error;

                AStoreLogger.Information(String.Format("[AStoreCore] {0} is canceled by user.", sideLoadingJob.Item.ProductName));
                MessageBoxPopup(AStoreMessageBoxNormal.UserCancelError);

                ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                return;
            }

            // For updates the existing local record is updated; if none exists the app is inserted
            // as new.
            if (sideLoadingJob.Item.UpdateYn)
            {
                DownloadStatusItem updatedItem = _localDataEngine.UpdateAppToLocalData(sideLoadingJob.Item);

                if (updatedItem == null)
                {
                    _localDataEngine.InsertAppToLocalData(sideLoadingJob.Item, this.CurrentUserID, sideLoadingJob.Item.AppPath, this.CallbackInsertToLocalDBFromCallbackDownload);
                    return;
                }

                if (CurrentUserLoginState == AStoreUserLoginState.Login)
                {
                    RequestService(AStoreServiceRequest.purchaseHistoryList, this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "02"));
                }
            }
            else
            {
                // The insert finishes in CallbackInsertToLocalDBFromCallbackDownload.
                _localDataEngine.InsertAppToLocalData(sideLoadingJob.Item, this.CurrentUserID, sideLoadingJob.Item.AppPath, this.CallbackInsertToLocalDBFromCallbackDownload);
            }
        }

        private void CallbackInsertToLocalDBFromCallbackDownload(DownloadStatusItem item)
        {
            // Finishes a download-only job: removes it from the in-flight list by key and
            // refreshes its MyDownloads row.
            if (item != null)
            {
                foreach (DownloadStatusItem dsItem in _downloadList)
                {
                    if (dsItem.Key == item.Key)
                    {
                        // Breaking right after Remove stops the enumeration before the changed
                        // list is touched again, which would throw.
                        _downloadList.Remove(dsItem);
                        break;
                    }
                }

                RefreshMyDownloadsItem(item, false);
            }

            // Runs even when item is null so the queue keeps moving.
            ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
        }

        private void CallbackInstall(SideLoadingJob sideLoadingJob)
        {
            // Completion of a download meant for install: records it locally, then
            // CallbackInsertToLocalDBFromCallbackInstall queues the install.
            if (sideLoadingJob == null || sideLoadingJob.Item == null)
            {
                AStoreLogger.Error("[AStoreCore] Received SideLoadingJob is null!");
                AStoreLogger.Information("[AStoreCore] CallbackInstall is end.");
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                return;
            }

            if (sideLoadingJob.Item.Status == SideLoadingStatus.Error)
            {
                DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(sideLoadingJob.Item.Key);

                if (_downloadList.Contains(sideLoadingJob.Item))
                    _downloadList.Remove(sideLoadingJob.Item);

                AStoreLogger.Error(String.Format("[AStoreCore] {0} is terminated by network error.", sideLoadingJob.Item.ProductName));

                // The full list refresh for Windows_Mobile and Symbian is deferred to the
                // dispatcher; the device may be gone by then, hence the null check inside.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.CurrentDeviceInfo != null)
                    {
                        if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                            || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                        {
                            this.RefreshMyDownloads();
                        }
                    }
                }));

                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);

                ShootWaitingItem(); //대기중인 목록 처리(다운로드/구매)
                return;
            }

            if (sideLoadingJob.Item.Status == SideLoadingStatus.Cancel)
            {
                if (_downloadList.Contains(sideLoadingJob.Item))
                    _downloadList.Remove(sideLoadingJob.Item);

                sideLoadingJob.Item.Status = SideLoadingStatus.Error;

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.CurrentDeviceInfo != null)
                    {
                        if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                            || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                        {
                            this.RefreshMyDownloads();
                        }
                    }
                }));

                AStoreLogger.Information(String.Format("[AStoreCore] {0} is canceled by user.", sideLoadingJob.Item.ProductName));
                MessageBoxPopup(AStoreMessageBoxNormal.UserCancelError);
                return;
            }

            // Updates copy path and install date from the updated record, reload history when
            // logged in, then go on as if just inserted.
            if (sideLoadingJob.Item.UpdateYn)
            {
                DownloadStatusItem updatedItem = _localDataEngine.UpdateAppToLocalData(sideLoadingJob.Item);

                if (updatedItem == null)
                {
                    _localDataEngine.InsertAppToLocalData(sideLoadingJob.Item, this.CurrentUserID, sideLoadingJob.Item.AppPath, this.CallbackInsertToLocalDBFromCallbackInstall);
                    return;
                }

                sideLoadingJob.Item.AppPath = updatedItem.AppPath;
                sideLoadingJob.Item.InstallDate = updatedItem.InstallDate;

                if (CurrentUserLoginState == AStoreUserLoginState.Login)
                {
                    RequestService(AStoreServiceRequest.purchaseHistoryList, this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "02"));
                }

                CallbackInsertToLocalDBFromCallbackInstall(updatedItem);
                return;
            }

            _localDataEngine.InsertAppToLocalData(sideLoadingJob.Item, this.CurrentUserID, sideLoadingJob.Item.AppPath, this.CallbackInsertToLocalDBFromCallbackInstall);
        }

        private void CallbackInsertToLocalDBFromCallbackInstall(DownloadStatusItem item)
        {
            // Moves a finished download into the install queue when a device is connected;
            // otherwise the job is simply completed. item must not be null here.
            foreach (DownloadStatusItem dsItem in _downloadList)
            {
                if (dsItem.Key == item.Key)
                {
                    _downloadList.Remove(dsItem);
                    break;
                }
            }

            RefreshMyDownloadsItem(item, false);

            // The next waiting job starts later on the dispatcher.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); }));

            if (this.CurrentDeviceInfo != null)
            {
                // The queue holds the status list's instance for this key rather than the local
                // data copy.
                item = DownloadManager.DownloadStatusViewModel.GetItemFromKey(item.Key);
                // IsReadyToInstall lets DoNextInstallJob start this job.
                item.IsReadyToInstall = true;
                _installList.Add(item);
                DoNextInstallJob();
                return;
            }

            // No device: the download counts as complete and no install follows.
            DownloadManager.DownloadComplete(item.Key);
        }

        private void CloseWaitingInstallJobs()
        {
            // Marks every queued install complete and removes those from MyDownloads from the
            // status list; the queue itself is not cleared. i holds the count taken once, j walks
            // from 0 to count - 1.
            for(int i=_installList.Count, j=0; j<i; j++)
            {
                DownloadManager.DownloadComplete(_installList[j].Key);
                if (_installList[j].IsFromMyDownloads)
                    DownloadManager.RemoveDownloadItem(_installList[j].Key);
            }
        }

        private void DoNextInstallJob()
        {
            // CASE : No more install jobs
            if (_installList.Count == 0)
                return;

            try
            {
                // Heads already Installed or NotInstalled are dropped until a pending head or an
                // empty list remains.
                while(_installList[0].Status ==SideLoadingStatus.Installed || _installList[0].Status ==SideLoadingStatus.NotInstalled)
                {
                    _installList.RemoveAt(0);
                    if (_installList.Count == 0)
                        break;
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(() => { ShootWaitingItem(); }));

                if (_installList.Count == 0)
                    return;

                // A head with IsReadyToInstall false was already started by an earlier call, so a
                // second call does not send install twice.
                if (_installList[0].IsReadyToInstall)
                {
                    if (this.CurrentDeviceInfo != null)
                    {
                        // An incompatible head is dropped and the method recurses to the next one;
                        // CheckInstallPossibility has shown the reason.
                        if (CheckInstallPossibility(_installList[0]) == false)
                        {
                            _installList.RemoveAt(0);
                            this.DoNextInstallJob();
                            return;
                        }

                        // The flag is cleared before the request so another call will not start
                        // this job again.
                        _installList[0].IsReadyToInstall = false;
                        DownloadManager.ChangeStatusToInstall(_installList[0]);
                        AStoreInstallRequestArgs args = new AStoreInstallRequestArgs(_installList[0].OrderID, this.CurrentDeviceInfo.IMEI, _installList[0].Key);
                        // The install reply goes to CheckInstall, and its request ID becomes the
                        // item's hash code.
                        int requestID = RequestService(AStoreServiceRequest.install, this.GetServiceCallBackFunction(AStoreServiceRequest.install), args);

                        DownloadManager.DownloadStatusViewModel.InsertHashCodeToDownloadItem(_installList[0].Key, requestID);
                    }
                    else
                    {
                        // Device gone: the job is completed without installing and stays at the
                        // head.
                        DownloadManager.DownloadComplete(_installList[0].Key);
                    }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] Failed to run next install job!");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        private void CallbackMyPhoneList(int requestID, XDocument xDoc)
        {
            // Generic myPhoneList reply handler: success needs no action, other codes show a
            // general error.
            String resultCode = String.Empty;

            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreLogger] An unhandled resultCode for myPhoneList.as - resultCode : {0}", resultCode));
                            MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of myPhoneList.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        private void CallbackInsertMyDeviceToMyPhoneList(int requestID, XDocument xDoc)
        {
            // Syncs the account's phone list after login or a device change. A reply that arrives
            // after logout is ignored.
            if (this.CurrentUserLoginState == AStoreUserLoginState.Logout)
                return;

            String deviceGrpID = String.Empty;
            String resultCode = String.Empty;
            String defaultDeviceID = String.Empty;

            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            // The account's default device from the reply drives the decision
                            // below.
                            defaultDeviceID = xDoc.Root.Element("default").Element("deviceId").Value;

                            // With a device connected or chosen that is not the default, every
                            // listed device is deleted and then the current one is inserted.
                            if (this.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected
                            || this.CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected)
                            {
                                if (!this.CurrentSelectedDeviceID.Equals(defaultDeviceID))
                                {

                                    foreach (XElement deviceElement in xDoc.Root.Elements("device"))
                                    {
                                        _webDataEngine.Request(AStoreServiceRequest.deleteDevice, this.CallbackDeleteDevice, String.Format("?deviceId={0}", Uri.EscapeDataString(deviceElement.Element("deviceId").Value)));
                                    }

                                    _webDataEngine.Request(AStoreServiceRequest.insertDevice, this.CallbackInsertDevice, String.Format("?deviceId={0}", Uri.EscapeDataString(this.CurrentSelectedDeviceID ?? String.Empty)));
                                }

                                return;
                            }

                            // With no device selected, the default device becomes the user's
                            // selection; its group ID is found by scanning the storeCommon device
                            // groups.
                            if (this.CurrentSelectPhoneStatus == SelectedPhoneStatus.Disconnected)
                            {
                                deviceGrpID = String.Empty;

                                if (!String.IsNullOrEmpty(defaultDeviceID))
                                {
                                    //Device Connect 서비스가 추가 된 사항이어서 MyPhoneList 서비스에서 자동으로 device name을 검색하여 리스트로 넘겨줌
                                    //따라서 UpdateSelectPhoneVM에서는 Device그룹 ID만 요청되면 됨.
                                    foreach (XElement deviceGroup in _supportedDeviceGroupListXML.Root.Element("deviceGroupList").Elements("deviceGroup"))
                                    {
                                        // The inner break leaves the device loop; the check after
                                        // it leaves the group loop.
                                        foreach (XElement device in deviceGroup.Element("deviceList").Elements("device"))
                                        {
                                            if (device.Element("deviceId").Value.Equals(defaultDeviceID))
                                            {
                                                deviceGrpID = deviceGroup.Element("deviceGroupId").Value;
                                                break;
                                            }
                                        }

                                        if (!String.IsNullOrEmpty(deviceGrpID))
                                            break;
                                    }

                                    // Name and image are left empty; UpdateSelectPhoneVM fills
                                    // them from the supported device list.
                                    UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(defaultDeviceID, deviceGrpID, String.Empty, String.Empty, SelectedPhoneStatus.UserSelected));
                                }
                            }
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreLogger] An unhandled resultCode for myPhoneList.as - resultCode : {0}", resultCode));
                            MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of myPhoneList.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        private void CallbackDeleteMyDeviceFromMyPhoneList(int requestID, XDocument xDoc)
        {
            // On sign-out or deselection: deletes every device the reply lists from the account.
            String resultCode = String.Empty;
            String deviceID = String.Empty;

            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            foreach (XElement deviceElement in xDoc.Root.Elements("device"))
                            {
                                deviceID = deviceElement.Element("deviceId").Value;
                                _webDataEngine.Request(AStoreServiceRequest.deleteDevice, this.CallbackDeleteDevice, String.Format("?deviceId={0}", Uri.EscapeDataString(deviceID)));
                            }
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for myPhoneList.as - resultCode : {0}", resultCode));
                            MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of myPhoneList.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        private void CallbackDeleteDevice(int requestID, XDocument xDoc)
        {
            // Logs the outcome only; an unknown code shows no popup, but an unreadable reply does.
            String resultCode = String.Empty;

            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            AStoreLogger.Information("[AStoreCore] Succeeded to delete device from my phone list!");
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for deleteDevice.as - resultCode : {0}", resultCode));
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of deleteDevice.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        private void CallbackInsertDevice(int requestID, XDocument xDoc)
        {
            // Same handling as device deletion: logs the outcome, and shows NetworkError only when
            // the reply cannot be read.
            String resultCode = String.Empty;

            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            AStoreLogger.Information("[AStoreCore] Succeeded to insert device to my phone list!");
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for insertDevice.as - resultCode : {0}", resultCode));
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of insertDevice.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        private void CallbackDeleteWishItem(int requestID, XDocument xDoc)
        {
            // Failures raise WishItemDeleteCompleteChanged with true; success only logs.
            String resultCode = String.Empty;

            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            AStoreLogger.Information("[AStoreCore] Succeeded to delete WishList item!");
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for deleteWishItem.as - resultCode : {0}", resultCode));
                            if (this.WishItemDeleteCompleteChanged != null)
                                this.WishItemDeleteCompleteChanged(this, new ProcessCompleteEventArgs(true));
                        }
                        break;
                }
            }
            catch (Exception ex)
            {

                if (this.WishItemDeleteCompleteChanged != null)
                    this.WishItemDeleteCompleteChanged(this, new ProcessCompleteEventArgs(true));

                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of deleteWishItem.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // The pending wish item ID is cleared whatever the outcome.
            _buyWishItemId = String.Empty;
        }
        
        private void CallbackAddWishItem(int requestID, XDocument xDoc)
        {
            // Success opens the wish list panel and reloads the wish list into the panel model;
            // code "2" shows the already-in-wish-list box.
            String resultCode = String.Empty;

            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.WishList;
                            this.RequestService(AStoreServiceRequest.wishList, this.GetServiceCallBackFunction(AStoreServiceRequest.wishListControl), new AStoreWishListRequestArgs("20", "1"));
                            AStoreLogger.Information("[AStoreCore] Succeeded to add WishList Item!");
                        }
                        break;
                    case "2":
                        {
                            AStoreLogger.Warning("[AStoreCore] This item is already in WishList");
                            MessageBoxPopup(AStoreMessageBoxNormal.AlreadyInWishlist);
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for addWishItem.as - resultCode : {0}", resultCode));
                            MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of addWishItem.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        private void CallbackPurchaseHistoryList(int requestID, XDocument xDoc)
        {
            // Keeps the latest history reply for RefreshMyDownloads and marks orders whose
            // updateYn is "true" as updatable in MyDownloads.
            String resultCode = String.Empty;
            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            _updatedPurchaseHistoryListXML = xDoc;
                            foreach(XElement element in xDoc.Root.Element("purchaseHistoryList").Elements("purchaseProduct"))
                            {
                                if(element.Element("updateYn").Value.Equals("true"))
                                    DownloadManager.MyDownloadsViewModel.ChangeStatusToUpdated(element.Element("orderId").Value);
                            }
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for purchaseHistoryList.as - resultCode : {0}", resultCode));
                            _updatedPurchaseHistoryListXML = null;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                _updatedPurchaseHistoryListXML = null;
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of purchaseHistoryList.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }
        
        private void CallbackAutoLogin(int requestID, XDocument xDoc)
        {
            // Result of the automatic login request sent when storeCommon loads.
            String resultCode = string.Empty;

            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;

                switch (resultCode)
                {
                    case "0":
                        {
                            // Success runs the SignIn job later on this thread's dispatcher with
                            // the cached e-mail and password.
                            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                            {
                                String pwd = this.UserPassword;
                                this.DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(this.UserEmail, pwd));
                            }));
                        }
                        break;
                    case "20":
                        {
                            String returnUri = String.Empty, currentNation = String.Empty;

                            // Code "20" shows the ConflictAcount box with a country name derived
                            // from the first two characters of returnUri, then forgets the cached
                            // password.
                            returnUri = xDoc.Root.Element("returnUri").Value;
                            // Substring(0, 2) needs at least two characters; a shorter value
                            // throws into the catch.
                            currentNation = GalsarenConverter.GALSARENToCountryName(GalsarenConverter.AStoreNationCodeToGALSAREN(returnUri.Substring(0, 2)));


                            if (!String.IsNullOrEmpty(returnUri))
                            {
                                AStoreCurrentAndNextNationArgs arg = new AStoreCurrentAndNextNationArgs(currentNation, currentNation);
                                this.MessageBoxPopup(AStoreMessageBoxEx.ConflictAcount, arg);
                            }

                            // Clearing the password stops further auto-login attempts, since
                            // auto-login needs a cached password.
                            this.UserPassword = String.Empty;
                        }
                        break;
                    default:
                        {
                            AStoreLogger.Error(String.Format("[AStoreCore] An unhandled resultCode for login.as - resultCode : {0}", resultCode));
                            MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of login.as!");
                AStoreLogger.Information(String.Format(ex.StackTrace + "\r\n" + ex.Message));
                MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        /// <summary>
        /// AStore Web Server에 Request 전송
        /// </summary>
        /// <param name="serviceType">Web Service 이름</param>
        /// <param name="callback">Action 함수</param>
        /// <returns>Hash Code</returns>
        protected int RequestService(AStoreServiceRequest serviceType, Action<int, XDocument> callback, AStoreRequestArgs args)
        {
            // Fills device and shop fields on the arguments, then returns the web engine's request
            // ID, or 0 after Dispose.
            int hashCode = 0;

            // These must run before GetArgumentStrings builds the query string.
            SetSelectedDeviceInfo(args);
            SetShopInfo(args);

            if(_webDataEngine != null)
                hashCode = _webDataEngine.Request(serviceType, callback, args.GetArgumentStrings);

            return hashCode;
        }
        
        protected void RequestService(AStoreServiceRequest serviceType)
        {
            // This overload ignores serviceType and only refreshes MyDownloads from local data.
            this.RefreshMyDownloads();
        }

        private void SetSelectedDeviceInfo(AStoreRequestArgs args)
        {
            // Device-aware arguments always get the current selection, replacing any value the
            // caller set.
            AStoreDeviceInfoRequstArgs deviceArg = args as AStoreDeviceInfoRequstArgs;

            if (deviceArg != null)
            {
                deviceArg.DeviceId = this.CurrentSelectedDeviceID;
                return;
            }
        }

        private void SetShopInfo(AStoreRequestArgs args)
        {
            // Receipt and purchase detail arguments keep a shop ID the caller set; every other
            // shop-aware request gets CurrentShopID.
            AStoreShopInfoRequestArgs shopArg = args as AStoreShopInfoRequestArgs;

            if (shopArg != null)
            {
                //Detail과 PurchaseHistoryDetail일 경우, Sub shop 반영
                if (args is AStoreReceiptRequestArgs || args is AStorePurchaseDetailRequestArgs)
                {
                    if (!String.IsNullOrEmpty(shopArg.ShopId))
                        return;
                }

                shopArg.ShopId = this.CurrentShopID;
            }
        }
        #region Job Manager
        /// <summary>
        /// A-Store의 모든 작업을 처리하기 위한 메인 컨트롤 메서드
        /// </summary>
        /// <param name="jobType">수행할 작업 Enum</param>
        /// <param name="callerVM">작업을 호출한 ViewModel</param>
        /// <param name="args">작업에 필요한 인자</param>
        /// <returns></returns>
        public virtual AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args)
        {
            // Main dispatcher for view jobs. Most paths fall through to OK at the end; only some
            // InstallApp and DeleteApp checks return Failed early.
            AStoreJobResultArgs result = new AStoreJobResultArgs();

            //임시로 쓸 오브젝트 영역
            AStoreObjectArgs obj = null;
            DownloadStatusItem downItem = null;

            switch (jobType)
            {
                #region User Management
                case AStoreManagerJob.SignIn:
                    {
                        // SignIn records the credentials, opens the category panel, syncs the
                        // phone list and purchase history, then runs the job that asked for login.
                        UserLoginRequestArgs loginArg = args as UserLoginRequestArgs;

                        if (loginArg != null)
                        {
                            this.UserLogined(loginArg.Id, loginArg.password);
                            StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.Category;
                            // Sent straight to the web engine with no query, so no device ID is
                            // attached.
                            this._webDataEngine.Request(AStoreServiceRequest.myPhoneList, this.CallbackInsertMyDeviceToMyPhoneList, String.Empty);

                            this.RequestService(AStoreServiceRequest.purchaseHistoryList, this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "02"));

                            if (loginArg.NextJobArgs != null)
                            {
                                switch (loginArg.NextJobArgs.NextJobType)
                                {
                                    case AStoreSignInNextJobType.Purchase:
                                        this.DoManagerJob(AStoreManagerJob.PurchaseApp, null, loginArg.NextJobArgs.PurchaseArgs);
                                        break;
                                    case AStoreSignInNextJobType.PurchaseHistory:
                                        AStoreStatic.AStoreManagerRef.Navigate(PageName.PurchaseHistoryList, loginArg.NextJobArgs.PurchaseHistoryArgs);
                                        break;
                                    case AStoreSignInNextJobType.CardSetting:
                                        AStoreSignInNextJobArgs pgArgs = loginArg.NextJobArgs;
                                        if (pgArgs != null)
                                        {
                                            this.Popup(PopupName.CardSetting, new AStoreUrlArgs(pgArgs.PGUri));
                                        }
                                        break;
                                    case AStoreSignInNextJobType.AddWishList:
                                        this.DoManagerJob(AStoreManagerJob.AddWishList, null, loginArg.NextJobArgs.AddWishListArgs);
                                        break;
                                    case AStoreSignInNextJobType.PrePaidCardSetting:
                                        AStoreSignInNextJobArgs pgArgs2 = loginArg.NextJobArgs;
                                        if (pgArgs2 != null)
                                        {
                                            this.Popup(PopupName.PrePaidCardSetting);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                    break;
                case AStoreManagerJob.SignUpSuccess:
                    break;
                case AStoreManagerJob.SignOut:
                    {
                        // With no device connected or chosen, the account's phone list is cleared.
                        if (this.CurrentSelectPhoneStatus == SelectedPhoneStatus.Disconnected && this.CurrentSelectedDeviceID.Equals(String.Empty))
                        {
                            _webDataEngine.Request(AStoreServiceRequest.myPhoneList, this.CallbackDeleteMyDeviceFromMyPhoneList, String.Empty);
                        }

                        // History is dropped before the refresh, so MyDownloads loses its update
                        // flags.
                        _updatedPurchaseHistoryListXML = null;

                        this.RefreshMyDownloads();
                        // The logout state is published last, after the refresh.
                        this.UserLogouted();
                    }
                    break;
                #endregion
                #region Device Management

                case AStoreManagerJob.PhoneSelected:
                    {
                        // When logged in, syncs the account's phone list with the new selection:
                        // Disconnected removes devices, any other selection inserts the current
                        // device.
                        obj = args as AStoreObjectArgs;

                        if (obj != null)
                        {
                            SelectedPhoneChangedArgs deviceIdArgs = obj.DeliveryObject as SelectedPhoneChangedArgs;
                            if (this.CurrentUserLoginState == AStoreUserLoginState.Login)
                            {
                                if (deviceIdArgs.SelectType == SelectedPhoneStatus.Disconnected)
                                {
                                    this.RequestService(AStoreServiceRequest.myPhoneList, this.CallbackDeleteMyDeviceFromMyPhoneList, new AStoreRequestArgs());
                                }
                                else
                                {
                                    this.RequestService(AStoreServiceRequest.myPhoneList, this.CallbackInsertMyDeviceToMyPhoneList, new AStoreRequestArgs());
                                }
                            }
                        }
                    }
                    break;
                #endregion
                #region Download Management

                case AStoreManagerJob.InstallApp:
                    {
                        obj = args as AStoreObjectArgs;
                        // InstallApp expects AStoreObjectArgs carrying a DownloadStatusItem; other
                        // arguments throw.
                        downItem = obj.DeliveryObject as DownloadStatusItem;

                        //처리 중에 다시 설치 들어을 방지, 데이터 대기중은 하나 걸러서 실행 다운로드 Ready는 여러개 설치시 Ready가 여러개가 되기 때문에 포함하지 않음
                        foreach (DownloadStatusItem dsItem in DownloadManager.DownloadStatusViewModel.DownloadStatusItems)
                        {
                            // Only the first status entry with this key is checked.
                            if (dsItem.Key.Equals(downItem.Key))
                            {
                                if (dsItem.Status == SideLoadingStatus.Ready || dsItem.Status == SideLoadingStatus.Download || dsItem.Status == SideLoadingStatus.Sideloading || dsItem.Status == SideLoadingStatus.Install)
                                    return new AStoreJobResultArgs(AStoreJobResult.Failed);

                                break;
                            }
                        }

                        // Needs a connected, compatible device; otherwise Failed is returned and
                        // the reason shown.
                        if (CheckInstallPossibility(downItem) == false)
                        {
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }

                        // Items not in Ready state must have their package file on disk; a missing
                        // file removes the entry.
                        if ((downItem.Status != SideLoadingStatus.Ready && System.IO.File.Exists(downItem.AppPath) == false))
                        {
                            AStoreLogger.Failure("[AStoreCore] DoManagerJob > AStoreManagerJob.InstallApp > The file to install is not exist in local DB.");
                            DownloadManager.MyDownloadsViewModel.RemoveDownloadItemFromDeletePopup(downItem.Key);
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }

                        // On Windows_Mobile or Symbian a running job blocks a new install.
                        if (CheckPrevPurchaseActionWM() == false)
                        {
                            AStoreLogger.Failure("[AStoreCore] DoManagerJob > AStoreManagerJob.InstallApp > Previous job is already underway.");
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }

                        // The row is refreshed with hashing and then flagged as from MyDownloads,
                        // which makes sideloading progress fill the whole bar.
                        RefreshMyDownloadsItem(downItem, true);
                        downItem.IsFromMyDownloads = true;

                        // An old status entry for this key is removed before the item is added
                        // again.
                        if (DownloadManager.DownloadStatusViewModel.GetItemFromKey(downItem.Key) != null)
                        {
                            DownloadManager.RemoveDownloadItem(downItem.Key);
                        }

                        if (downItem.IsHacked)
                        {
                            DownloadManager.UpdateErrorMessage(downItem.Key, CommonResource.StringResource.AQuavilorApps135 + "\r\nError Code : 0xFFFF");
                            MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, CommonResource.StringResource.AQuavilorApps135 + "\r\nError Code : 0xFFFF");
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }

                        String deviceID = String.Empty;
                        String imei = String.Empty;

                        // Never hashed: the package is fetched again, so a re-download with a
                        // fixed UserID string is queued.
                        if (!downItem.IsHashed)
                        {
                            downItem.Status = SideLoadingStatus.Ready;
                            downItem.DownloadValue = 0;
                            downItem.IsFromMyDownloads = false;
                            downItem.UserID = "ospguestid";

                            DownloadManager.DownloadStatusViewModel.AddItem(downItem);

                            AStoreReDownloadCompleteRequestArgs reDownloadArgs = new AStoreReDownloadCompleteRequestArgs(this.CurrentShopID, downItem.ProductId, this.CurrentSelectedDeviceID, downItem.OrderID, downItem.UserID, downItem.Key, this.CurrentGALSAREN, deviceID, imei);

                            AStoreWaitingItem waitingItem = new AStoreWaitingItem(reDownloadArgs, WaitingItemMode.ReDownMode, downItem);
                            _downWaitingList2.Add(waitingItem);
                            this.ShootWaitingItem();

                            return new AStoreJobResultArgs(AStoreJobResult.OK);
                        }
                        else if (downItem.UpdateYn)
                        {
                            // Update available: the same re-download path, keeping the item's own
                            // user ID.
                            downItem.Status = SideLoadingStatus.Ready;
                            downItem.DownloadValue = 0;
                            downItem.IsFromMyDownloads = false;

                            DownloadManager.DownloadStatusViewModel.AddItem(downItem);

                            AStoreReDownloadCompleteRequestArgs reDownloadArgs = new AStoreReDownloadCompleteRequestArgs(this.CurrentShopID, downItem.ProductId, this.CurrentSelectedDeviceID, downItem.OrderID, downItem.UserID, downItem.Key, this.CurrentGALSAREN, deviceID, imei);

                            AStoreWaitingItem waitingItem = new AStoreWaitingItem(reDownloadArgs, WaitingItemMode.ReDownMode, downItem);
                            _downWaitingList2.Add(waitingItem);
                            this.ShootWaitingItem();

                            return new AStoreJobResultArgs(AStoreJobResult.OK);
                        }

                        // Otherwise the local package is installed directly through the install
                        // queue.
                        downItem.IsReadyToInstall = true;

                        DownloadManager.AddForInstall(downItem);
                        StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.DownloadStatus;
                        _installList.Add(downItem);
                        DoNextInstallJob();

                    }
                    break;
                case AStoreManagerJob.DeleteApp:
                    {
                        // Confirms deletion (single or counted message), removes each app from
                        // local data, then opens the MyDownDeleteApps popup with the same
                        // arguments; popup failures are ignored.
                        AStoreMyDownDeleteArgs castedArg = args as AStoreMyDownDeleteArgs;

                        // An empty list fails without asking.
                        if (castedArg.AppList.Count < 1)
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);

                        MessageBoxResult msgResult;

                        if (castedArg.AppList.Count == 1)
                        {
                            msgResult = MessageBoxPopup(AStoreMessageBoxNormal.DeleteMyDownApp );
                        }
                        else
                        {
                            msgResult = MessageBoxPopup(AStoreMessageBoxNormal.DeleteMyDownMultipleApp, castedArg.AppList.Count.ToString());
                        }
                        if (msgResult == MessageBoxResult.OK)
                        {
                            foreach (DownloadStatusItem item in castedArg.AppList)
                            {
                                String imei;
                                _localDataEngine.DeleteAppFromLocalData(item, out imei);
                            }

                            try
                            {
                                this.Popup(PopupName.MyDownDeleteApps, args);
                            }
                            catch
                            {
                            }
                        }
                    }
                    break;
                #endregion

                #region MyDownload Common
                case AStoreManagerJob.SortMyDownApp:
                case AStoreManagerJob.FilterMyDownApp:
                case AStoreManagerJob.SearchMyDownApp:
                    {
                        // Sort, filter and search each change one field of _myDownArgs and reload
                        // the list; the other two settings persist.
                        obj = args as AStoreObjectArgs;

                        if (jobType == AStoreManagerJob.SortMyDownApp)
                            _myDownArgs.Sort = (AStoreMyDownSort)obj.DeliveryObject;
                        else if (jobType == AStoreManagerJob.FilterMyDownApp)
                            _myDownArgs.Filter = (AStoreMyDownFilter)obj.DeliveryObject;
                        else
                            _myDownArgs.SearchStr = (String)obj.DeliveryObject;

                        this.RefreshMyDownloads();
                    }
                    break;
                #endregion
                #region Purchase Management and Reserved Jobs
                case AStoreManagerJob.PurchaseCancel:
                    {
                        // Removes the status item whose key is passed; Windows_Mobile and Symbian
                        // also rebuild MyDownloads.
                        AStoreSimpleArgs cancelArgs = args as AStoreSimpleArgs;

                        DownloadManager.RemoveDownloadItem(cancelArgs.SimpleStringValue);

                        if (this.CurrentDeviceInfo != null)
                        {
                            if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                                || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                            {
                                this.RefreshMyDownloads();
                            }
                        }
                    }
                    break;
                case AStoreManagerJob.PurchaseCompleteApp:
                    {
                        // The arguments are cast straight to
                        // AStoreFreePurchaseCompleteRequestArgs, so other types throw.
                        StaticModels.StaticModel.OpenSideExpander = OpenSideExpander.DownloadStatus;

                        //Wish 제거 요청
                        String wishItemId = ((AStoreFreePurchaseCompleteRequestArgs)args).WishItemId;
                        // Empty or the literal "NULL ERROR" means there is no wish item to delete.
                        if (!String.IsNullOrEmpty(wishItemId) && !wishItemId.Equals("NULL ERROR"))
                        {
                            List<String> wishDel = new List<string>();
                            wishDel.Add(wishItemId);

                            this.DoManagerJob(AStoreManagerJob.DeleteWishList, null, new AStoreDeleteWishListRequestArgs(wishDel));
                        }
                    }
                    break;
                #endregion
                #region Wish Management
                case AStoreManagerJob.LoadWishListPanel:
                    {
                        // Only logged-in users load the panel; the reply builds the panel model.
                        if (this.CurrentUserLoginState == AStoreUserLoginState.Login)
                        {
                            AStoreWishListRequestArgs wishArgs = args as AStoreWishListRequestArgs;
                            if (wishArgs != null)
                            {
                                this.RequestService(AStoreServiceRequest.wishList, this.GetServiceCallBackFunction(AStoreServiceRequest.wishListControl), wishArgs);
                            }
                        }
                    }
                    break;
                case AStoreManagerJob.AddWishList:
                    {
                        AStoreAddWishListRequestArgs wishArgs = args as AStoreAddWishListRequestArgs;
                        if (wishArgs != null)
                        {
                            // Logged out: opens SignIn carrying this job so SignIn resumes it
                            // after login.
                            if (this.CurrentUserLoginState == AStoreUserLoginState.Logout)
                            {
                                this.Popup(PopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.AddWishList, wishArgs));
                                if (!String.IsNullOrEmpty(this.CurrentUserID))
                                    break;
                            }
                            else
                            {
                                this.RequestService(AStoreServiceRequest.addWishItem, this.GetServiceCallBackFunction(AStoreServiceRequest.addWishItem), wishArgs);
                            }
                        }
                    }
                    break;
                case AStoreManagerJob.DeleteWishList:
                    {
                        AStoreDeleteWishListRequestArgs wishArgs = args as AStoreDeleteWishListRequestArgs;
                        // One deleteWishItem request per ID; CallbackDeleteWishItem handles each
                        // reply.
                        int requestCount = 0;
                        foreach (String wishItemId in wishArgs.WishItemIdList)
                        {
                            AStoreDeleteWishItemRequestArgs wishItemArg = new AStoreDeleteWishItemRequestArgs(wishItemId);
                            this.RequestService(AStoreServiceRequest.deleteWishItem, this.GetServiceCallBackFunction(AStoreServiceRequest.deleteWishItem), wishItemArg);
                            requestCount++;
                            if(wishArgs.WishItemIdList.Count == requestCount)
                            {
                                this.RequestService(AStoreServiceRequest.deleteWishItem, this.GetServiceCallBackFunction(AStoreServiceRequest.deleteWishItem), wishItemArg);
                            }
                        }
                    }
                    break;
                #endregion

                case AStoreManagerJob.EligibleCouponList:
                    {
                        AStoreEligibleCouponListRequestArgs gcArgs = args as AStoreEligibleCouponListRequestArgs;
                        if (gcArgs != null)
                        {
                            // Only this job returns a request ID, so the caller can match the
                            // later ModelLoaded.
                            result.RequestID = this.RequestService(AStoreServiceRequest.eligibleCouponList, GetServiceCallBackFunction(AStoreServiceRequest.eligibleCouponList), gcArgs);
                        }
                    }
                    break;
               
                default:
                    break;
            }

            // Every job that reaches here reports OK, including unknown job types handled by
            // default.
            result.JobResult = AStoreJobResult.OK;
            return result;
        }
        #endregion

        #region Request/Receive Action Method
        /// <summary>
        /// AStore의 서비스에 대한 콜백을 리턴함.
        /// </summary>
        /// <param name="serviceType">콜백을 원하는 서비스의 타입</param>
        /// <returns>콜백</returns>
        protected virtual Action<int, XDocument> GetServiceCallBackFunction(AStoreServiceRequest serviceType)
        {
            // Maps a service type to its reply handler: model types go to the matching factory
            // builder, flow types to this class's handlers, and unmapped types to
            // AnonymousCallback, which closes the widget.
            Action<int, XDocument> action = null;

            switch (serviceType)
            {
                case AStoreServiceRequest.storeCommon:
                    {
                        // storeCommon continues startup through CheckAndLoadStoreCommon.
                        action = (requestID, param) =>
                        {
                            if(this != null)
                                this.CheckAndLoadStoreCommon(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.footerNationality:
                    {
                        action = (requestID, param) =>
                        {
                            // Factory callbacks check for null because a reply can arrive after
                            // Dispose has cleared the factory.
                            if (_modelFactory != null)
                                _modelFactory.GetContinentListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.categoryList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetCategoryListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.mainTopProduct:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetMainTopProductModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.mainBanner:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetBannerListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.mainNewProduct:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetMainNewProductModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.mainFeatured:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetMainHotProductListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.productDetail:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetProductDetailModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.alsoBoughtProduct:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetAlsoBoughtModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.categoryProductTop5List:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetProductTop5ListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.categoryProductList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetProductListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.subCategoryProductTop5List:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetSubProductTop5ListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.subCategoryProductList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetSubProductListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.mainNewProductSeeAll:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetNewSeeAllListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.mainFeaturedSeeAll:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetHotSeeAllListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.purchaseHistoryList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetPurchaseProductListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.purchaseHistoryDetail:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetPurchaseProductModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.myQnaList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetQuestionListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.myQnaView:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetQnaDetailModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.searchResultIndexList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetSearchResultListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.searchResultCategoryList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetSearchResultCategoryListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.memberProfile:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetMemberProfileModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.wishList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetWishListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.wishListControl:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetWishListPanelModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.myCouponList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetCouponListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.eligibleCouponList:
                    {
                        action = (requestID, param) =>
                        {
                            if (_modelFactory != null)
                                _modelFactory.GetEligibleCouponProductListModel(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.purchaseComplete:
                    {
                        // Purchase, download and install replies drive the download pipeline.
                        action = (requestID, param) =>
                        {
                            if(this != null)
                                this.CheckPurchaseComplete(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.downLoad:
                    {
                        action = (requestID, param) =>
                        {
                            if (this != null)
                                this.CheckGetDownload(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.install:
                    {
                        action = (requestID, param) =>
                        {
                            if (this != null)
                                this.CheckInstall(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.myPhoneList:
                    {
                        action = (requestID, param) =>
                        {
                            if (this != null)
                                this.CallbackMyPhoneList(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.addWishItem:
                    {
                        action = (requestID, param) =>
                        {
                            if (this != null)
                                this.CallbackAddWishItem(requestID, param);
                        };
                    }
                    break;
                case AStoreServiceRequest.deleteWishItem:
                    {
                        action = (requestID, param) =>
                        {
                            if (this != null)
                                this.CallbackDeleteWishItem(requestID, param);
                        };
                    }
                    break;
                default:
                    {
                        // Unmapped services are treated as fatal.
                        action = (requestID, param) =>
                        {
                            if (this != null)
                                this.AnonymousCallback(requestID, param);
                        };
                    }
                    break;
            }
            return action;

        }

        /// <summary>
        /// 다운로드 목록 리프레시를 위한 Public 인터페이스
        /// </summary>
        protected void RefreshMyDownloads()
        {
            // Uses the last purchase history so update flags survive a refresh.
            this.RefreshMyDownloads(_updatedPurchaseHistoryListXML);
        }

        /// <summary>
        /// 인자값으로 넘겨진 업데이트 목록을 정상적으로 반영하기 위한 Public 인터페이스
        /// </summary>
        protected void RefreshMyDownloads(XDocument updateList)
        {
            this.RefreshMyDownloads(updateList, false);
        }

        /// <summary>
        /// 인자값으로 넘겨진 업데이트 목록을 정상적으로 반영하기 위한 강제 Dimming Flag가 포함된 Public 인터페이스
        /// </summary>
        protected void RefreshMyDownloads(XDocument updateList, Boolean isAllDimmed)
        {
            AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is started.");

            // Local data is filtered by _myDownArgs, evaluated against the connected device, and
            // given isAllDimmed as passed.
            DownloadStatusItems item = _localDataEngine.GetLocalData(updateList, _myDownArgs, this.CurrentDeviceInfo, isAllDimmed);

            if (item == null)
            {
                AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is failed.");
                AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is end.");
                return;
            }

            // Tagged localDonwloadData with request ID 0, since no web request is behind it.
            this.ShootModelLoaded<DownloadStatusItems>(new ModelLoadedEventArgs(0, item, AStoreServiceRequest.localDonwloadData));

            AStoreLogger.Information("[AStoreCore] RefreshMyDownloads() is end.");
        }

        protected void RefreshMyDownloadsItem(DownloadStatusItem item, Boolean doHash)
        {
            // Reloads one row from local data by key, passing doHash through.
            DownloadStatusItem tempItem = _localDataEngine.GetLocalSingleItem(item.Key, doHash);

            if (tempItem == null)
                return;

            // Without a device, the dim state is computed with an empty group and IMEI.
            if (this.CurrentDeviceInfo == null)
            {
                tempItem.IsDimmed = _localDataEngine.IsDimmedStatus(tempItem, String.Empty, String.Empty);
            }
            else
            {
                tempItem.IsDimmed = _localDataEngine.IsDimmedStatus(tempItem, this.CurrentDeviceInfo.DeviceGroup, this.CurrentDeviceInfo.IMEI);
            }

            DownloadManager.MyDownloadsViewModel.RefreshMyDownloadsItem(tempItem);
        }

        private void AnonymousCallback(int requestID, XDocument xDoc)
        {
            // Default reply handler: any reply to an unmapped service shows NetworkError and
            // closes the widget.
            MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            this.CloseWidget();
        }
        #endregion

        #region A-Store Core Internal Helpers
        private Boolean CheckInstallPossibility(DownloadStatusItem item)
        {
            // Runs every check so all reasons are reported, then returns the combined result.
            Boolean result = true;

            // No device: fail at once.
            if (this.CurrentDeviceInfo == null)
            {
                AStoreLogger.Error("[AStoreCore] Device is not connected.");
                MessageBoxPopup(AStoreMessageBoxNormal.DeviceNotConnected);
                result = false;
                return result;
            }

            // The item's available device group must equal the connected device's group.
            if (!(this.CurrentDeviceInfo.DeviceGroup.Equals(item.AvailableDevice)))
            {
                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.InCompatibleMsg);
                MessageBoxPopup(AStoreMessageBoxNormal.IncompatibleApp);
                AStoreLogger.Error(String.Format("[AStoreCore] {0}({1}/{2}) is unavailable for {3} device.", item.ProductName, item.ProductId, item.OrderID, this.CurrentDeviceInfo.DeviceID));
                result = false;
            }

            // The IMEI check passes when the item has no IMEI, holds the literal it is compared
            // with, or matches the connected device.
            if (!((String.IsNullOrEmpty(item.Imei) || item.Imei.Equals("000000000000000") || this.CurrentDeviceInfo.IMEI.Equals(item.Imei))))
            {
                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.CNotSupportConnDevice);
                MessageBoxPopup(AStoreMessageBoxNormal.NotSupportedApp);
                AStoreLogger.Error(String.Format("[AStoreCore] {0}({1}/{2}) is already installed to another device({3}).", item.ProductName, item.ProductId, item.OrderID, this.CurrentDeviceInfo.IMEI));
                result = false;
            }

            if (result == false)
            {
                if (this.CurrentDeviceInfo != null)
                {
                    if (this.CurrentDeviceInfo.Platform == AStorePlatformType.Windows_Mobile
                    || this.CurrentDeviceInfo.Platform == AStorePlatformType.Symbian)
                    {
                        // Failures on Windows_Mobile and Symbian rebuild the whole list.
                        this.RefreshMyDownloads();
                    }
                }
                return result;
            }

            AStoreLogger.Information(String.Format("[AStoreCore] {0}({1}/{2}) is available for {3} device({4}).", item.ProductName, item.ProductId, item.OrderID, this.CurrentDeviceInfo.DeviceID, this.CurrentDeviceInfo.IMEI));
            result = true;

            return result;
        }

        private void ShootModelLoaded<TModel>(ModelLoadedEventArgs e)
        {
            // The type parameter is unused; every model goes out through the single ModelLoaded
            // event, copied to a local first for a safe null check.
            EventHandler<ModelLoadedEventArgs> modelLoaded = ModelLoaded;
            
            if (modelLoaded != null)
            {
                modelLoaded(this, e);
            }
        }
        #endregion
    }
}
