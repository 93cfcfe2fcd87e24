using Kies.MVVM;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Groups;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.ViewModels;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MirrorLink;
using Kies.Interface.StoreService;
using Kies.Splash;
using Kies.Utility;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// AppStore App의 모든 Process는 AStoreManager에 request를 요청하여 수행된다.
    /// AStoreManager는 싱글톤으로 구현되었으며, 모든 process에 대해 interface제공.
    /// (기존 AStoreManager.cs와 동일한 역할의 재구현)
    /// </summary>
    public abstract partial class AStoreCore
    {
        # region Members
        // 현재 Manager의 상태
        private StoreState _currentStoreState;
        // 메인 윈도우의 ViewModel
        protected AStoreMainViewModel _mainShellVM;

        #region Event Handler.
        // AStoreCore의 AStore 초기화 완료되었음을 알림.
        private EventHandler<EventArgs> OnPluginInitialized;
        // MainVM과 각 Detail화면에서 Model Data 준비완료시 Popup Result를 전달해줄 경우를 대비해 AStoreManager에서 Event로 처리하게 함.
        private EventHandler<ModelLoadedEventArgs> OnModelLoaded;
        // LoginVM에서 로그인처리완료를 Event로 받기위해, 그리고 다른 처리들을 위해 각 ViewModel에서 이 Event처리를 필요로 함.
        // 예를 들어 관련된 login status를 binding하는 처리들도 필요.
        private EventHandler<LoginStateArgs> OnSignIn;
        // Selected Phone Model Changed.
        private EventHandler<SelectedPhoneChangedArgs> OnSelectedPhoneChanged;
        // 결제가 완료되었을 때의 이벤트 핸들러
        private EventHandler<PurchaseCompleteEventArgs> OnPurchaseComplete;
        // StatusBar의 Selected Phone Model Changed.
        private EventHandler<SelectedPhoneChangedArgs> OnSatusBarSelectedPhoneChanged;
        // 컨텐츠에 대해서 웹 서버에 다운로드 할때 필요한 이벤트 핸들러
        private AStoreWebDownloadEventHandler OnAStoreWebDownload;
        #endregion
        // Phone Model의 제조사에 따른 4가지 status.
        private SelectedPhoneStatus _currentSelectPhoneStatus;
        
        #region 이름변경. Object redeclaration(11.02.09)
        // to check for users older than 18 require full name authentication.
        protected List<string> _nameAuthCategoryIDList;
        // User real age
        private int _userRealAge;
        // user name authentication 
        private bool _userNameAuthYn;

        #endregion

        #region AStore-Kies framework도입 변수들. (11.02.08)
        // AStore-Kies plugin은 host plugin 개체의 포인터를 들고 있는다.
        protected IPluginHost _pluginHost;
        // AStore-Kies plugin이 멀티태스킹할 때 이전에 화면을 보여줬던 plugin
        protected IPlugin _prevPlugin;

        // External access 방지를 위해 WebBrowser가 AStorePlugin instance를 가지도록 했음.
        protected AStorePlugin _astorePluginInstance;

        // AStore-Kies plugin의 registry engine
        protected AStoreRegistryEngine _registryEngine;
        // AStore-Kies plugin의 local data engine
        protected AStoreLocalDataEngine _localDataEngine;
        // AStore-Kies plugin의 device engine
        protected AStoreDeviceEngine _deviceEngine;
        // AStore-Kies plugin의 web data engine
        private AStoreWebDataEngine _webDataEngine;
        // AStore-Kies plugin의 model factory
        protected AStoreModelFactory _modelFactory;
        #endregion

        // Kies가 관리하는 국가 목록. Local 국가코드 리스트에 대한 문서.
        protected XDocument _countryListXDoc;
        // AStore가 지원하는 Device리스트. Log 문서.
        internal XDocument _supportedDeviceListXML;
        // AStore가 지원하는 Device관련 ProductGroup 리스트. Log 문서.
        private XDocument _supportedDeviceGroupListXML;
        // Update될 PurchaseHistory의 XML 객체
        protected XDocument _updatedPurchaseHistoryListXML;


        //_pendingPurchaseJob - SignIn 페이지로 가기 전에 Paid App을 Install하려 했던 Job
        protected AStorePaidPurchaseCompleteRequestArgs __pendingPurchaseJobArg;
		
		// Device 연결이 없을 때 Dummy Device Connect 를 탔는지 여부
        protected bool _isDummyDeviceConnect = false;
        #endregion

        #region Abstract. Tablet과 다를 수 있는 AStore UI에 에대한 항목.
        /// <summary>
        /// AStoreManager 초기화를 수행합니다.
        /// </summary>
        protected abstract void InitializeStore();

        /// <summary>
        /// Marketing 로 인한 Stroe Init 수행
        /// </summary>
        /// <param name="productID"></param>
        protected abstract void InitializeStoreForMarketingDetail(string productID);

        /// <summary>
        /// Widget을 닫습니다.
        /// </summary>
        protected abstract void CloseWidget();

        /// <summary>
        /// 현재 화면을 다시 Reloading 합니다.
        /// 국가준비완료 이후 호출은 권장하지 않음.
        /// </summary>
        public abstract void RefreshCurrentPage();
        /// <summary>
        /// 현재 보이고 있는 페이지를 리턴한다.
        /// </summary>
        /// <returns></returns>
        public abstract PageViewModelBase GetCurrentPageVM();

        /// <summary>
        /// 설정에 필요한 Popup 을 띄운다.
        /// </summary>
        /// <param name="popupName"></param>
        public abstract void Popup(PopupName popupName);

        /// <summary>
        /// 설정에 필요한 Popup 을 열어 준다.(parameter 를 추가함.) 
        /// </summary>
        /// <param name="popupName"></param>
        /// <param name="args"></param>
        public abstract void Popup(PopupName popupName, AStoreManagedArgs args);

        /// <summary>
        /// 페이지위에 레이어로 떠 있는 팝업을 연다.
        /// </summary>
        /// <param name="popupName"></param>
        public abstract void OpenLayerPopup(LayerPopupName popupName);

        /// <summary>
        /// 페이지위에 레이어로 떠 있는 팝업을 연다.(parameter 를 추가함.) 
        /// </summary>
        /// <param name="popupName"></param>
        /// <param name="args"></param>
        public abstract void OpenLayerPopup(LayerPopupName popupName, AStoreManagedArgs args);

        /// <summary>
        /// 페이지위에 레이어로 떠 있는 팝업을 닫는다.
        /// </summary>
        /// <param name="popupType"></param>
        public abstract void CloseLayerPopup(LayerPopupType popupType);

        /// <summary>
        /// 상태를 나타내는 플래쉬화면을 연다.
        /// </summary>
        /// <param name="flashFrameName"> 종류를 선택 </param>
        public abstract void OpenFlashFrame(FlashFrameName flashFrameName);

        /// <summary>
        /// 상태를 나타내는 플래쉬화면을 연다.(parameter 를 추가함.) 
        /// </summary>
        /// <param name="flashFrameName"> 종류를 선택 </param>
        /// <param name="args"></param>
        public abstract void OpenFlashFrame(FlashFrameName flashFrameName, AStoreManagedArgs args);

        /// <summary>
        /// 상태를 나타내는 플래쉬화면을 닫는다.
        /// </summary>
        public abstract void CloseFlashFrame();

        /// <summary>
        /// Message Box 형태의 Normal Popup을 오픈한다. (default button)
        /// </summary>
        /// <param name="popupName"></param>
        /// <param name="postAction">처리후 콜백</param>
        public abstract void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName,
                                                   Action<MessageBoxResult> postAction);

        /// <summary>
        /// Message Box 형태의 Normal Popup을 오픈한다. (button parameter)
        /// </summary>
        /// <param name="popupName"></param>
        /// <param name="messageArgs"> 버튼 parameter </param>
        /// <param name="postAction">처리후 콜백</param>
        public abstract void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName,
                                                   AStoreSimpleArgs messageArgs,
                                                   Action<MessageBoxResult> postAction);

        /// <summary>
        /// Message Box 형태의 Normal Popup을 오픈한다. ( create button parameter )
        /// </summary>
        /// <param name="popupName"></param>
        /// <param name="buttonStr"> 버튼을 생성 </param>
        /// <param name="postAction">처리후 콜백</param>
        public abstract void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName,
                                                   string buttonStr,
                                                   Action<MessageBoxResult> postAction);

        /// <summary>
        /// Message Box 형태의 EX Popup을 오픈한다.
        /// </summary>
        /// <param name="popupName"></param>
        /// <param name="args"></param>
        /// <param name="postAction">처리후 콜백</param>
        public abstract void OpenMessageLayerPopup(AStoreMessageBoxEx popupName, AStoreMessageBoxArgs args,
                                                   Action<MessageBoxResult> postAction);

        /// <summary>
        /// 히스토리 리셋
        /// </summary>
        public abstract void NavigateHistoryReset();
        #endregion

        # region Property. Plugin 초기화에 사용되는 Property들.
        /// <summary>
        /// AStoreManager를 초기화하는 프로세스의 상태를 나타냅니다.
        /// </summary>
        public StoreState CurrentStoreState
        {
            get { return _currentStoreState; }
        }

        /// <summary>
        /// Marketing 으로 인한 화면 분기를 생성하면서 넘겨주는 정보
        /// </summary>
        public AStoreMarketingWebEventArgs MarketingWebArg { get; set; }

        /// <summary>
        /// InitializePlugin process를 수행합니다.
        /// </summary>
        private void InitializePlugin()
        {
            // Strings are set from the Kies language code before any request, so the error screen
            // below can already show localized text.
            LanguageResources.SetString(GetKiesLanguageCode);
            AStoreLogger.Information("[AStoreCore] InitializePlugin()");
            if (_webDataEngine != null)
            {
                // Startup is a callback chain: country list, then string resources, then
                // PluginStartProcess; each step runs only after the previous one succeeds.
                _webDataEngine.RequestWidgetCommon(AStoreServiceRequest.countryList, this.CountryListCallback);
            }
            else
            {
                AStoreLogger.Failure("[AStoreCore] _webDataEngine == null... return");
                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps298, RollbackType.PlguinInit));
            }
        }

        /// <summary>
        /// 국가 목록 데이터를 전달 받은 직후 호출되는 콜백 함수
        /// </summary>
        /// <param name="requestID"></param>
        /// <param name="countryListXDoc"></param>
        private void CountryListCallback(int requestID, XDocument countryListXDoc)
        {
            AStoreLogger.Information("[AStoreManager] CountryListCallback() is start.");

            string resultCode = String.Empty;
            string serverAddress = String.Empty;
            XElement serviceLanguageListXEl = null;

            try
            {
                // The country list is accepted only when resultCode is exactly "0"; a missing Root
                // also lands in the catch below and ends at the plugin-init error screen.
                resultCode = AStoreUtil.GetElementValue(countryListXDoc.Root, "resultCode");
                if (resultCode != "0")
                {
                    throw new AStoreParsingException("countryList's resultCode is not 0");
                }

                serviceLanguageListXEl = countryListXDoc.Root.Element("serviceLanguageList");
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse countryList.xml!", e);
                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps298, RollbackType.PlguinInit));
                return;
            }

            // The document is stored only after it passes the resultCode check; PluginStartProcess
            // reads emergencyTime, isService, the version elements and serviceCountryList from it.
            _countryListXDoc = countryListXDoc;

            serverAddress = this.GetStringResourceAddress(serviceLanguageListXEl);
            this.LoadLanguageResource(serverAddress);
        }
        /// <summary>
        /// 언어코드에 대한 xx_strRes.xml 파일명을 가져온다.
        /// </summary>
        /// <param name="xEl"></param>
        /// <returns></returns>
        private string GetStringResourceAddress(XElement xEl)
        {
            // Every path that finds no match, including an exception, ends with uk_strRes.xml.
            string stringResourceFilename = "uk_strRes.xml";

            try
            {
                // A registry fake culture code takes priority over the language list, so "EN"
                // gives en_strRes.xml even if the server does not list it.
                string fakeCultureCode = _registryEngine.FakeCultureCode;
                if (!string.IsNullOrEmpty(fakeCultureCode))
                {
                    stringResourceFilename = fakeCultureCode.ToLower() + "_strRes.xml";
                }
                else
                {
                    string kiesLanguage = GetKiesLanguage.ToLower();

                    foreach (XElement xEl_languageInfo in xEl.Elements("languageInfo"))
                    {
                        string language = AStoreUtil.GetElementValue(xEl_languageInfo, "language");

                        // Languages are compared case-insensitively, and the first matching
                        // languageInfo wins; a match without resName still falls back to
                        // uk_strRes.xml.
                        if (language.ToLower() == kiesLanguage)
                        {
                            stringResourceFilename = AStoreUtil.GetElementValue(xEl_languageInfo, "resName", "uk_strRes.xml");
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while process GetStringResourceAddress()!", e);
                stringResourceFilename = "uk_strRes.xml";
            }

            return stringResourceFilename;
        }

        /// <summary>
        /// xx_strRes.xml 파일을 가져와 Parsing을 완료합니다.
        /// </summary>
        /// <param name="resName"></param>
        private void LoadLanguageResource(string resName)
        {
            // Once string resources are loaded, the download is skipped and startup goes straight
            // to PluginStartProcess; otherwise StringResourceCallback takes over.
            if (CommonResource.IsLoadedStringResource == false)
                _webDataEngine.RequestLanguageResource(resName, this.StringResourceCallback);
            else
                this.PluginStartProcess();
        }

        /// <summary>
        /// xx_strRes.xml을 읽은 직후 호출되는 콜백 함수입니다.
        /// </summary>
        /// <param name="requestID"></param>
        /// <param name="stringResourceXDoc"></param>
        private void StringResourceCallback(int requestID, XDocument stringResourceXDoc)
        {
            string resultCode = String.Empty;

            try
            {
                resultCode = AStoreUtil.GetElementValue(stringResourceXDoc.Root, "resultCode");
                if (resultCode != "0")
                {
                    throw new AStoreParsingException("countryList's resultCode is not 0.");
                }

                // With no model factory, a valid string resource document is accepted but not
                // parsed, and no error is shown.
                if (_modelFactory != null)
                    _modelFactory.GetStringResourceModel(requestID, stringResourceXDoc);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse xx_strRes.xml", e);
                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps298, RollbackType.PlguinInit));
            }

        }

		

        /// <summary>
        /// 스킨로딩처리완료후 AStore-Kies 초기화 결과 data에 대한 post-action을 수행합니다.
        /// </summary>        
        private void PluginStartProcess()
        {
            AStoreLogger.Information("[AStoreCore] WidgetStartProcess() is start.");

            try
            {
                string timeServer = string.Empty;
                string timeServerStart = string.Empty;
                string timeServerEnd = string.Empty;

                // The registry values replace the country-list emergencyTime values only when all
                // three of server, start and end are set; if any one is empty, all three come from
                // the country list.
                if (string.IsNullOrEmpty(_registryEngine.EmergencyTimeServer) ||
                    string.IsNullOrEmpty(_registryEngine.EmergencyTimeStart) ||
                    string.IsNullOrEmpty(_registryEngine.EmergencyTimeEnd))
                {
                    XElement xElem = _countryListXDoc.Root.Element("emergencyTime");
                    timeServer = AStoreUtil.GetElementValue(xElem, "timeServerUrl");
                    timeServerStart = AStoreUtil.GetElementValue(xElem, "startTime");
                    timeServerEnd = AStoreUtil.GetElementValue(xElem, "endTime");
                }
                else
                {
                    timeServer = _registryEngine.EmergencyTimeServer;
                    timeServerStart = _registryEngine.EmergencyTimeStart;
                    timeServerEnd = _registryEngine.EmergencyTimeEnd;
                }

                // Both bounds come from a "yyyyMMddHHmm" string parsed with the invariant culture
                // and no style flags, so "202401150930" gives 15 Jan 09:30 with Kind Unspecified;
                // a malformed or empty value throws, and the catch below lets startup continue
                // past the maintenance check.
                DateTime checkParkingTimeStart = DateTime.ParseExact(timeServerStart, "yyyyMMddHHmm",
                                                                     CultureInfo.InvariantCulture,
                                                                     DateTimeStyles.None);

                DateTime checkParkingTimeEnd = DateTime.ParseExact(timeServerEnd, "yyyyMMddHHmm",
                                                                   CultureInfo.InvariantCulture,
                                                                   DateTimeStyles.None);

                SNTPClient sntpClient = new SNTPClient(timeServer);
                sntpClient.Connect(false);
                // 이전에 체크한 Parking Timer time
                if (sntpClient.ReferenceTimestamp.ToUniversalTime() > checkParkingTimeStart)
                {
                    if (sntpClient.ReferenceTimestamp.ToUniversalTime() < checkParkingTimeEnd)
                    {
                        CultureInfo cultureInfo = new CultureInfo(GetKiesLanguage);
                        this.OpenFlashFrame(FlashFrameName.Parking,
                                            new AStorePeriodArgs(StringResource.AQuavilorApps357, StringResource.AQuavilorApps358, checkParkingTimeStart, checkParkingTimeEnd));
                        return;
                    }
                }
            }
            catch (Exception pluginStartException)
            {
                AStoreLogger.Warning(pluginStartException.Message + '\n' + pluginStartException.StackTrace);
            }

            // This block runs whether or not the maintenance check above threw, because the first
            // catch only logs a warning.
            try
            {
                // A missing isService element defaults to the text "False", and any text
                // bool.TryParse cannot read is also treated as unavailable, so the service is only
                // opened by an explicit "true" (any case).
                string isServicePlugin = AStoreUtil.GetElementValue(_countryListXDoc.Root, "isService", false.ToString());
                string astoreWidgetVersion = "0.0.0.0.0";

                // Plugins whose registry region is KR compare against a separate server version
                // element; either element falls back to "0.0.0.0.0" when absent, which no local
                // version is below, so no update is asked for.
                if (_registryEngine.KiesRegion.ToUpper() == "KR")
                {
                    astoreWidgetVersion = AStoreUtil.GetElementValue(_countryListXDoc.Root, "astoreWidgetVersionKR", "0.0.0.0.0");
                }
                else
                {
                    astoreWidgetVersion = AStoreUtil.GetElementValue(_countryListXDoc.Root, "astoreWidgetVersion", "0.0.0.0.0");
                }
                XElement serviceCountryListXEl = _countryListXDoc.Root.Element("serviceCountryList");
                if (serviceCountryListXEl == null)
                {
                    throw new AStoreParsingException("countryList's serviceCountryList node was null.");
                }

                // Both versions are split on '.' and '_', so the local version and the server
                // version may mix those separators.
                AStoreVersion kiesPluginVersion = new AStoreVersion(_registryEngine.KiesLocalVersion, new char[] { '.', '_' });
                AStoreVersion appStorePluginVersion = new AStoreVersion(astoreWidgetVersion, new char[] { '.', '_' });


                // Kies AStore Plugin의 버전이 서버에 등록된 버전보다 낮을 경우 업데이트 화면을 출력.
                if (kiesPluginVersion < appStorePluginVersion)
                {
                    this.OpenFlashFrame(FlashFrameName.PluginUpdate);
                    return;
                }
                // In QA mode the isService flag is ignored, so the store opens even when the
                // server marks the service unavailable.
                if (IsQA == false)
                {
                    //Download server enable or disable
                    bool isServiceAvailable = false;
                    if (!bool.TryParse(isServicePlugin, out isServiceAvailable))
                    {
                        isServiceAvailable = false;
                    }

                    // app store 서비스 불가
                    if (isServiceAvailable == false)
                    {
                        this.OpenFlashFrame(FlashFrameName.PreparingService);
                        return;
                    }
                }


                // Service Country List Set.
                this.SetServiceCountryList(serviceCountryListXEl);

                if (OnPluginInitialized != null)
                {
                    OnPluginInitialized(this, new EventArgs());
                }

                // The state becomes PluginInitialized only after subscribers to
                // OnPluginInitialized have run, so a handler that reads CurrentStoreState still
                // sees the earlier state.
                _currentStoreState = StoreState.PluginInitialized;

                // A marketing entry point overrides the current GALSAREN with the GALSAREN converted from
                // its nation code.
                string galsaren = CurrentGALSAREN;
                if (MarketingWebArg != null)
                {
                    galsaren = GalsarenConverter.AStoreNationCodeToGALSAREN(MarketingWebArg.NationCode);
                }
                this.StoreInitProcess(galsaren);
            }
            catch (Exception pluginStartException)
            {
                AStoreLogger.Error(pluginStartException.Message + '\n' + pluginStartException.StackTrace);
                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps298, RollbackType.PlguinInit));
            }
        }


        public AStoreMainViewModel MainShellVM
        {
            get { return _mainShellVM; }
        }



        # endregion

        #region Store Change.

        /// <summary>
        /// Store Nation 초기화 처리.
        /// </summary>
        /// <param name="galsaren"></param>
        private void StoreInitProcess(string galsaren)
        {
            // The state is set to StoreInitializing before any check, so it stays there when the
            // country selection screen is shown instead of a store.
            _currentStoreState = StoreState.StoreInitializing;

            if (string.IsNullOrEmpty(galsaren))
            {
                this.OpenFlashFrame(FlashFrameName.SelectCountryStore);
                return;
            }


            #region mcc값이 이용불가국인지 체크.
            // The service-country check is skipped when AStoreStatic.IsRegistryGALSAREN is true, and
            // ChangeStore receives that GALSAREN as it is.
            if (AStoreStatic.IsRegistryGALSAREN == false)
            {
                Country serviceCountry = _registryEngine.GetServiceCountry(galsaren);
                if (serviceCountry == null)
                {
                    AStoreLogger.Warning(string.Format("galsaren {0} is service anavailable country.", galsaren));
                    this.OpenFlashFrame(FlashFrameName.SelectCountryStore);
                    return;
                }
            }
            #endregion

            // ChangeStore must run before LoadModel so the main view model loads data for the new
            // country.
            this.ChangeStore(galsaren);
            _mainShellVM.LoadModel();
        }

        /// <summary>
        /// Store Nation 변경 처리.
        /// </summary>
        /// <param name="args"></param>
        protected void StoreChangeProcess(AStoreManagedArgs args)
        {
            #region Nation ANavailable Check.
            _currentStoreState = StoreState.StoreInitializing;
            // 국가 별 다른 화면으로 이동 command 할 경우 호출 되는 곳 < select store page 호출로 간주해도 됨.
            AStoreStoreNationInfoArgs nationInfoArgs = args as AStoreStoreNationInfoArgs;
            // Args that are not AStoreStoreNationInfoArgs leave the state at StoreInitializing and
            // change nothing else.
            if (nationInfoArgs != null)
            {
                Country serviceCountry = _registryEngine.GetServiceCountry(nationInfoArgs.StoreGALSAREN);
                if (serviceCountry == null)
                {
                    AStoreLogger.Warning(string.Format("galsaren {0} is service anavailable country.", nationInfoArgs.StoreGALSAREN));
                    this.OpenFlashFrame(FlashFrameName.SelectCountryStore);
                    return;
                }
                this.ChangeStore(nationInfoArgs.StoreGALSAREN);
                _mainShellVM.LoadModel();
            }
            #endregion
        }

        /// <summary>
        /// 그밖에 목록 화면으로의 이동시 호출되는 함수,,,
        /// </summary>
        protected void StoreBackProcess()
        {
            _currentStoreState = StoreState.StoreInitializing;
            // CurrentGALSAREN is read after BackStore, so the empty check applies to the country
            // BackStore leaves behind.
            BackStore();
            #region Regisry에 국가 정보가 없을 때
            if (string.IsNullOrEmpty(CurrentGALSAREN))
            {
                // 국가준비 화면
                this.OpenFlashFrame(FlashFrameName.SelectCountryStore);
                return;
            }
            #endregion

            _mainShellVM.LoadModel();
        }
        #endregion

        /// <summary>
        /// Kies Language를 기반으로 전달받은 Language Code를 통해 각 XDoc파일의 특정 값을 선택하여 리턴.
        /// </summary>
        public string GetKiesLanguageCode
        {
            get
            {
                // With no Kies language in the registry, the code is "en-gb"; the value is always
                // lowercased.
                string defaultCode = "en-gb";

                if (!String.IsNullOrEmpty(_registryEngine.KiesLanguage))
                    defaultCode = _registryEngine.KiesLanguage;
                return defaultCode.ToLower();
            }
        }

        #region Kies 업데이트 감지를 위한 AStore 플러그인 String Resource Control Method
        /// <summary>        
        /// Kies가 Update을 요구하는 이벤트를 trigger
        /// </summary>
        public void UpdatePlugin()
        {
            _pluginHost.ShowVersionCheckDlg();
        }        
        /// <summary>
        /// 로그인 직후 AStoreManager 수행사항.
        /// </summary>
        /// <param name="loginArgs"></param>
        private void LoginJob(UserLoginRequestArgs loginArgs)
        {
            // The user's age and name-authentication flag are stored right after sign-in, before
            // any pending job below runs.
            UserLogined(loginArgs.emailId, loginArgs.userId, loginArgs.password);
            _userRealAge = loginArgs.RealAge;
            _userNameAuthYn = loginArgs.NameAuthYn;   
            this.RequestService(AStoreServiceRequest.myPhoneList, this.CallbackInsertMyDeviceToMyPhoneList,
                               new AStoreDeviceInfoRequstArgs());

            // The purchase history request sends the fixed arguments "50", "1", "04" and "09" on
            // every sign-in.
            this.RequestService(AStoreServiceRequest.purchaseHistoryList,
                                this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "09"));
			
            // At most one pending job resumes after sign-in; the purchase cases return at once,
            // and the others break out after opening their page or request.
            if(loginArgs.NextJobArgs != null)
            {
                switch(loginArgs.NextJobArgs.NextJobType)
                {
                    default:
                        {
                            return;
                        }
                    case AStoreSignInNextJobType.Purchase:
                        {
                            // A purchase started before sign-in resumes as PurchaseAppFromSignIn,
                            // while a purchase waiting for name verification resumes as an
                            // ordinary PurchaseApp.
                            this.DoManagerJob(AStoreManagerJob.PurchaseAppFromSignIn, null, loginArgs.NextJobArgs.PurchaseArgs);
                            return;
                        }
                    case AStoreSignInNextJobType.PurchaseNameVerification:
                        {
                            this.DoManagerJob(AStoreManagerJob.PurchaseApp, null, loginArgs.NextJobArgs.PurchaseArgs);
                            return;
                        }
                    case AStoreSignInNextJobType.PurchaseHistory:
                        {
                            AStoreStatic.AStoreManagerRef.Navigate(PageName.PurchaseHistoryList, loginArgs.NextJobArgs.PurchaseHistoryArgs);
                            break;
                        }
                    case AStoreSignInNextJobType.CardSetting:
                        {
                            AStoreSignInNextJobArgs argsForCard = loginArgs.NextJobArgs;

                            if(argsForCard != null)
                            {
                                this.Popup(PopupName.CardSetting, new AStoreUrlArgs(argsForCard.PGUri));
                            }
                            break;
                        }
                    case AStoreSignInNextJobType.AddWishList:
                        {
                            // The wish-list request reports back to the callback carried in the
                            // pending job's args, not to this class.
                            this.RequestService(AStoreServiceRequest.addWishItem, loginArgs.NextJobArgs.AddWishListArgs.Callback,
                                                loginArgs.NextJobArgs.AddWishListArgs);
                            break;
                        }
                    case AStoreSignInNextJobType.PrePaidCardSetting:
                        {
                            AStoreSignInNextJobArgs argsForPrePaidCard = loginArgs.NextJobArgs;

                            if (argsForPrePaidCard != null)
                            {
                                this.Popup(PopupName.PrePaidCardSetting);
                            }
                            break;
                        }
                    case AStoreSignInNextJobType.RecommendEmail:
                        {
                            AStoreSignInNextJobArgs argsForRecommendEmail = loginArgs.NextJobArgs;
                            // Unlike the card cases, this case does not check NextJobArgs for null
                            // before reading RecommendEmailArgs; NextJobArgs is already non-null
                            // here because of the outer check.
                            this.OpenLayerPopup(LayerPopupName.EmailRecommended, argsForRecommendEmail.RecommendEmailArgs);
                        }
                        break;
                }
            }
        }	
        #endregion
    }
}
