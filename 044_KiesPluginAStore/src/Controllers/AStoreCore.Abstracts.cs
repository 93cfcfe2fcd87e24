using Kies.MVVM;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.StoreService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// AppStore App의 모든 Process는 AStoreManager에 request를 요청하여 수행된다.
    /// AStoreManager는 싱글톤으로 구현되었으며, 모든 process에 대해 interface제공.
    /// (기존 AStoreManager.cs와 동일한 역할의 재구현)
    /// </summary>
    public abstract partial class AStoreCore
    {

# region Members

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
#region 이름변경. Object redeclaration(11.02.09)
#endregion
#region AStore-Kies framework도입 변수들. (11.02.08)
#endregion
        #endregion

        #region Abstract. Tablet과 다를 수 있는 AStore UI에 에대한 항목.
        /// <summary>
        /// AStoreManager 초기화를 수행합니다.
        /// </summary>
        protected abstract void InitializeStore();

        /// <summary>
        /// Widget을 닫습니다.
        /// </summary>
        protected abstract void CloseWidget();

#endregion
# region Property. Plugin 초기화에 사용되는 Property들.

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
                resultCode = AStoreXmlUtil.GetElementValue(countryListXDoc.Root, "resultCode");
                if (resultCode != "0")
                {
                    throw new AStoreParsingException("countryList's resultCode is not 0");
                }

                serviceLanguageListXEl = countryListXDoc.Root.Element("serviceLanguageList");
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse countryList.xml!", e);
                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps298, AStoreRollbackType.PlguinInit));
                return;
            }

            // The document is stored only after it passes the resultCode check; PluginStartProcess
            // reads emergencyTime, isService, the version elements and serviceCountryList from it.
            _countryListXDoc = countryListXDoc;

            serverAddress = this.GetStringResourceAddress(serviceLanguageListXEl);
            this.LoadLanguageResource(serverAddress);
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
                resultCode = AStoreXmlUtil.GetElementValue(stringResourceXDoc.Root, "resultCode");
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
                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps298, AStoreRollbackType.PlguinInit));
            }

        }

# endregion
#region Store Change.
#region mcc값이 이용불가국인지 체크.
#endregion
#region Nation ANavailable Check.
#endregion
#region Regisry에 국가 정보가 없을 때
#endregion
#endregion
#region Kies 업데이트 감지를 위한 AStore 플러그인 String Resource Control Method
        #endregion
    }
}
