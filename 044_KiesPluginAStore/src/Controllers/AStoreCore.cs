/*
 * Starts the store plugin and switches, restores or signs in to a store. InitializePlugin requests
 * the country list, and CallbackCountryList keeps it and picks a string-resource file.
 * LoadLanguageResource calls PluginStartProcess directly only when strings are already loaded;
 * otherwise it fetches them for CallbackStringResource to hand to the model factory.
 * PluginStartProcess reads the emergency window, asks an SNTP server for the time, checks SDK and
 * plugin versions, sets service countries, raises PluginInitialized and runs StoreInitProcess. The
 * store processes rely on _emergencyCountrys, ntp and the emergency times set there, and LoginJob
 * records a sign-in and resumes the job that needed it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml.Linq;
using Kies.Interface.Framework;
using Kies.Interface.StoreService;
using Kies.Locale.Resources;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.ViewModels;
namespace Kies.Plugin.AStore.Controllers
{
	public abstract partial class AStoreCore
	{
		public event EventHandler<EventArgs> PluginInitialized;

		public event EventHandler<ModelLoadedEventArgs> ModelLoaded;

		public event EventHandler<LoginStateArgs> PhoneChangedDuringLogin;

		public event EventHandler<SelectedPhoneChangedArgs> PhoneChangedPlugin;

		public event EventHandler<PurchaseCompleteEventArgs> PurchasedComplete;

		public event EventHandler<SelectedPhoneChangedArgs> PhoneChangedByUser;

		public event EventHandler<EventArgs> DeviceConnectedBeforeStoreInit;

		public event EventHandler<EventArgs> StoreBackProcessClearData;

		public event EventHandler<DisclaimerAgree> StoreBackProcessDisclaimer;

		public event AStoreCore.AStoreWebDownloadEventHandler DeviceStatusChanged;

		protected IPluginHost _pluginHost;

		protected IPlugin _prevPlugin;

		protected AStorePlugin _astorePluginInstance;

		protected AStoreRegistryEngine _registryEngine;

		protected AStoreLocalDataEngine _localDataEngine;

		protected AStoreDeviceEngine _deviceEngine;

		private AStoreWebDataEngine _webDataEngine;

		protected AStoreModelFactory _modelFactory;

		protected AStoreMainViewModel _mainShellVM;

		protected XDocument _countryListXDoc;

		internal XDocument _supportedDeviceListXML;

		private XDocument _supportedDeviceGroupListXML;

		protected XDocument _updatedPurchaseHistoryListXML;

		protected XDocument _limitedPurchaseHistoryListXML;

		protected AStorePaidPurchaseCompleteRequestArgs __pendingPurchaseJobArg;

		protected bool _isDummyDeviceConnect;

		private SelectedPhoneStatus _currentSelectPhoneStatus;

		protected List<string> _nameAuthCategoryIDList;

		private int _userRealAge;

		private bool _userNameAuthYn;

		private StoreState _currentStoreState;

		protected bool _isPluginBlocked;

		/// <summary>
		/// Created and connected in PluginStartProcess, then read again by StoreInitProcess and
		/// StoreChangeProcess for their own emergency-window checks.
		/// </summary>
		private SNTPClient ntp;

		/// <summary>
		/// Raw comma-split entries, untrimmed; every comparison trims each entry first.
		/// </summary>
		private string[] _emergencyCountrys;

		/// <summary>
		/// Parsed from twelve-digit "yyyyMMddHHmm" text with no kind, so they are compared against
		/// the NTP time converted to UTC; both bounds are exclusive.
		/// </summary>
		private DateTime _emergencyStartTime;

		private DateTime _emergencyEndTime;

		/// <summary>
		/// Every caller in this file passes false.
		/// </summary>
		protected abstract void InitializeStore(bool isNavigateHome);

		protected abstract void InitializeStoreForMarketingDetail(string productID);

		public abstract void RefreshCurrentPage();

		public abstract PageViewModelBase GetCurrentPageVM();

		public abstract void Popup(PopupName popupName);

		public abstract void Popup(PopupName popupName, AStoreManagedArgs args);

		public abstract void OpenLayerPopup(LayerPopupName popupName);

		public abstract void OpenLayerPopup(LayerPopupName popupName, AStoreManagedArgs args);

		public abstract void CloseLayerPopup(LayerPopupType popupType);

		public abstract void OpenFlashFrame(FlashFrameName flashFrameName);

		public abstract void OpenFlashFrame(FlashFrameName flashFrameName, AStoreManagedArgs args);

		public abstract void CloseFlashFrame();

		public abstract void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, Action<MessageBoxResult> postAction = null);

		public abstract void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, AStoreSimpleArgs messageArgs, Action<MessageBoxResult> postAction = null);

		public abstract void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, string buttonStr, Action<MessageBoxResult> postAction = null);

		public abstract void OpenMessageLayerPopup(AStoreMessageBoxEx popupName, AStoreMessageBoxArgs args, Action<MessageBoxResult> postAction = null);

		public abstract void NavigateHistoryReset();

		public abstract void ChangeTab(AStoreTabTypes tabType);

		public abstract string GetDeviceNameFromDeviceID(string deviceId);

		public abstract void GetDevicePlatformVerFromStoreCommon(string deviceId, out string platform, out string platformVer);

		public abstract void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount);

		public abstract void CheckAndroidVersionSetting(System.Action postAction);
		/// <summary>
		/// The language strings are set from GetKiesLanguageCode before the first request. Without
		/// a web engine, startup stops at the error frame with the PlguinInit rollback type.
		/// </summary>
		private void InitializePlugin()
		{
			LanguageResources.SetString(this.GetKiesLanguageCode);
			AStoreLogger.Information("[AStoreCore] InitializePlugin()");
			if (this._webDataEngine != null)
			{
				this._webDataEngine.RequestWidgetCommon(AStoreServiceRequest.countryListEx, new System.Action<int, XDocument, object>(this.CallbackCountryList));
				return;
			}
			AStoreLogger.Failure("[AStoreCore] _webDataEngine == null... return");
			this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(CommonResource.StringResource.AQuavilorApps642, AStoreRollbackType.PlguinInit));
		}

		/// <summary>
		/// A null document leaves resultCode empty, so it fails the "0" test and ends in the error
		/// frame like a parse failure.
		/// </summary>
		private void CallbackCountryList(int requestID, XDocument xDoc, object obj)
		{
			AStoreLogger.Information("[AStoreManager] CountryListCallback() is start.");
			string resultCode = string.Empty;
			string stringResourceAddress = string.Empty;
			XElement xElement = null;
			try
			{
				if (xDoc != null)
				{
					resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
				}
				if (resultCode != "0")
				{
					throw new AStoreParsingException("countryList's resultCode is not 0");
				}
				xElement = xDoc.Root.Element("serviceLanguageList");
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[AStoreCore] An exception has occurred while parse countryList.xml!", ex);
				// At this point the downloaded string resource may not be loaded yet, so an empty
				// AQuavilorApps642 falls back to Res.PCS_RES0040 with its literal "\n" sequences
				// turned into real line breaks.
				if (string.IsNullOrEmpty(CommonResource.StringResource.AQuavilorApps642))
				{
					this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(Res.PCS_RES0040.Replace("\\n", "\n"), AStoreRollbackType.PlguinInit));
				}
				else
				{
					this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(CommonResource.StringResource.AQuavilorApps642, AStoreRollbackType.PlguinInit));
				}
				return;
			}
			// Kept only after a "0" result code; PluginStartProcess later reads emergency, version
			// and service-country data from this document.
			this._countryListXDoc = xDoc;
			stringResourceAddress = this.GetStringResourceAddress(xElement);
			this.LoadLanguageResource(stringResourceAddress);
		}

		/// <summary>
		/// Precedence: a non-empty FakeCultureCode wins, then the first languageInfo whose language
		/// matches the Kies language case-insensitively, then "uk_strRes.xml". For example
		/// FakeCultureCode "DE-de" gives "de-de_strRes.xml". Any exception, such as a null element,
		/// also yields the default.
		/// </summary>
		private string GetStringResourceAddress(XElement xEl)
		{
			string resourceName = "uk_strRes.xml";
			try
			{
				string fakeCultureCode = this._registryEngine.FakeCultureCode;
				if (!string.IsNullOrEmpty(fakeCultureCode))
				{
					resourceName = fakeCultureCode.ToLowerInvariant() + "_strRes.xml";
				}
				else
				{
					string kiesLanguage = this.GetKiesLanguage.ToLowerInvariant();
					IEnumerable<XElement> enumerable = from xl in xEl.Elements("languageInfo")
					select xl into xLanguage
					where AStoreXmlUtil.GetElementValue(xLanguage, "language").ToLowerInvariant() == kiesLanguage
					select xLanguage;
					foreach (XElement current in enumerable)
					{
						// Only the first match is used; "uk_strRes.xml" is passed as the default
						// for a missing resName.
						resourceName = AStoreXmlUtil.GetElementValue(current, "resName", "uk_strRes.xml");
						break;
					}
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[AStoreCore] An exception has occurred while process GetStringResourceAddress()!", ex);
				resourceName = "uk_strRes.xml";
			}
			return resourceName;
		}

		private void LoadLanguageResource(string resName)
		{
			if (!CommonResource.IsLoadedStringResource)
			{
				this._webDataEngine.RequestLanguageResource(resName, new System.Action<int, XDocument, object>(this.CallbackStringResource));
				return;
			}
			this.PluginStartProcess();
		}

		/// <summary>
		/// A null document throws on Root and, like a non-"0" result, is caught and shown as the
		/// error frame.
		/// </summary>
		private void CallbackStringResource(int requestID, XDocument xDoc, object obj)
		{
			string resultCode = string.Empty;
			try
			{
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
				if (resultCode != "0")
				{
					throw new AStoreParsingException("countryList's resultCode is not 0.");
				}
				if (this._modelFactory != null)
				{
					this._modelFactory.GetStringResourceModel(requestID, xDoc);
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[AStoreCore] An exception has occurred while parse xx_strRes.xml", ex);
				this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(CommonResource.StringResource.AQuavilorApps642, AStoreRollbackType.PlguinInit));
			}
		}

		/// <summary>
		/// The emergency block and the version block are separate try blocks: a failure in the
		/// first is only logged as a warning and startup goes on, while a failure in the second
		/// ends in the error frame.
		/// </summary>
		private void PluginStartProcess()
		{
			AStoreLogger.Information("[AStoreCore] WidgetStartProcess() is start.");
			try
			{
				string timeServerUrl = string.Empty;
				string startTime = string.Empty;
				string endTime = string.Empty;
				string countries = string.Empty;
				string allCountriesEntry = string.Empty;
				// The registry overrides the country-list XML only as a whole: if any of the four
				// registry values is empty, all four come from the XML.
				if (string.IsNullOrEmpty(this._registryEngine.EmergencyTimeServer) || string.IsNullOrEmpty(this._registryEngine.EmergencyTimeStart) || string.IsNullOrEmpty(this._registryEngine.EmergencyTimeEnd) || string.IsNullOrEmpty(this._registryEngine.EmergencyCountrys))
				{
					XElement xElement = this._countryListXDoc.Root.Element("emergencyTime");
					timeServerUrl = AStoreXmlUtil.GetElementValue(xElement, "timeServerUrl");
					startTime = AStoreXmlUtil.GetElementValue(xElement, "startTime");
					endTime = AStoreXmlUtil.GetElementValue(xElement, "endTime");
					countries = AStoreXmlUtil.GetElementValue(xElement, "country");
				}
				else
				{
					timeServerUrl = this._registryEngine.EmergencyTimeServer;
					startTime = this._registryEngine.EmergencyTimeStart;
					endTime = this._registryEngine.EmergencyTimeEnd;
					countries = this._registryEngine.EmergencyCountrys;
				}
				this.ntp = new SNTPClient(timeServerUrl);
				// The connection is made before parsing, so the reference timestamp is available
				// for the window test below and for the later store checks.
				this.ntp.Connect(false);
				this._emergencyCountrys = countries.Split(new char[]
				{
					','
				});
				string[] emergencyCountrys = this._emergencyCountrys;
				for (int i = 0; i < emergencyCountrys.Length; i++)
				{
					string country = emergencyCountrys[i];
					// Only the first entry whose trimmed text contains "000" is kept; the Parking
					// frame needs it to be exactly "000". For "450, 000" the second entry trims to
					// "000" and matches.
					if (country.Trim().Contains("000"))
					{
						allCountriesEntry = country.Trim();
						break;
					}
				}
				// ParseExact throws unless the text is exactly twelve digits in this layout; the
				// throw lands in the warning handler and skips the window check.
				this._emergencyStartTime = DateTime.ParseExact(startTime, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None);
				this._emergencyEndTime = DateTime.ParseExact(endTime, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None);
				// The Parking frame opens only while the NTP time lies strictly between start and
				// end, and it stops startup entirely.
				if (allCountriesEntry == "000" && this.ntp.ReferenceTimestamp.ToUniversalTime() > this._emergencyStartTime && this.ntp.ReferenceTimestamp.ToUniversalTime() < this._emergencyEndTime)
				{
					this.OpenFlashFrame(FlashFrameName.Parking, new AStorePeriodArgs(CommonResource.StringResource.AQuavilorApps357, CommonResource.StringResource.AQuavilorApps358, this._emergencyStartTime, this._emergencyEndTime, allCountriesEntry));
					return;
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Warning(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
			}
			try
			{
				string elementValue = string.Empty;
				if (elementValue != "true")
				{
					string defaultVersion = AStoreCryptoUtil.Encrypt("1.0.0.0");
					string receivedVersion = defaultVersion;
					receivedVersion = AStoreXmlUtil.GetElementValue(this._countryListXDoc.Root, "astoreSdkVersion", defaultVersion);
					string decryptedVersion = AStoreCryptoUtil.Decrypt(receivedVersion);
					AStoreLogger.Information(string.Format("[AStoreCore] Received SDK version : {0}, Decrypted SDK version : {1}", receivedVersion, decryptedVersion));
					// Versions are split on both '.' and '_' before comparing, so "1_2_0" and
					// "1.2.0" are parsed alike.
					AStoreVersion localVersion = new AStoreVersion(AStoreUtil.GetCurrentSdkVersion(), new char[]
					{
						'.',
						'_'
					});
					AStoreVersion serverVersion = new AStoreVersion(decryptedVersion, new char[]
					{
						'.',
						'_'
					});
					// An older local SDK opens PluginUpdate; only when the SDK is current is the
					// plugin version checked, and an older plugin opens CheckUpdate. Either one
					// stops startup here.
					if (localVersion < serverVersion)
					{
						this.OpenFlashFrame(FlashFrameName.PluginUpdate);
						return;
					}
					receivedVersion = AStoreXmlUtil.GetElementValue(this._countryListXDoc.Root, "astorePluginVersion", defaultVersion);
					decryptedVersion = AStoreCryptoUtil.Decrypt(receivedVersion);
					AStoreLogger.Information(string.Format("[AStoreCore] Received SDK version : {0}, Decrypted SDK version : {1}", receivedVersion, decryptedVersion));
					localVersion = new AStoreVersion(AStoreUtil.GetCurrentPluginVersion(), new char[]
					{
						'.',
						'_'
					});
					serverVersion = new AStoreVersion(decryptedVersion, new char[]
					{
						'.',
						'_'
					});
					if (localVersion < serverVersion)
					{
						this.OpenFlashFrame(FlashFrameName.CheckUpdate);
						return;
					}
				}
				XElement serviceCountryList = this._countryListXDoc.Root.Element("serviceCountryList");
				if (serviceCountryList == null)
				{
					// A missing serviceCountryList is treated as a parse failure and ends in the
					// error frame.
					throw new AStoreParsingException("countryList's serviceCountryList node was null.");
				}
				this.SetServiceCountryList(serviceCountryList);
				// Subscribers run before the state becomes PluginInitialized; an exception from a
				// handler is caught below and shows the error frame.
				EventHandler<EventArgs> pluginInitialized = this.PluginInitialized;
				if (pluginInitialized != null)
				{
					pluginInitialized(this, new EventArgs());
				}
				this._currentStoreState = StoreState.PluginInitialized;
				string galsaren = this.CurrentGALSAREN;
				// A marketing link's nation code takes the place of the current GALSAREN for the first
				// store.
				if (this.MarketingWebArg != null)
				{
					galsaren = GalsarenConverter.AStoreNationCodeToGALSAREN(this.MarketingWebArg.NationCode);
				}
				this.StoreInitProcess(galsaren);
			}
			catch (Exception ex)
			{
				AStoreLogger.Error(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
				this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(CommonResource.StringResource.AQuavilorApps642, AStoreRollbackType.PlguinInit));
			}
		}

		public AStoreMainViewModel MainShellVM
		{
			get
			{
				return this._mainShellVM;
			}
		}

		/// <summary>
		/// The store is reinitialized before any country check, so even the paths that stop at
		/// country selection or Parking have run InitializeStore.
		/// </summary>
		private void StoreInitProcess(string galsaren)
		{
			this._currentStoreState = StoreState.StoreInitializing;
			this.InitializeStore(false);
			// A null GALSAREN skips both the country selection and the service-country validation, and
			// goes on to the maintenance check and ChangeStore with null. Only an empty string
			// asks the user to pick a country.
			if (galsaren != null)
			{
				if (string.IsNullOrEmpty(galsaren))
				{
					this.OpenFlashFrame(FlashFrameName.SelectCountryStore);
					return;
				}
				// When the GALSAREN came from the registry, the service-country lookup is skipped.
				if (!AStoreStatic.IsRegistryGALSAREN && this._registryEngine != null)
				{
					Country serviceCountry = this._registryEngine.GetServiceCountry(galsaren);
					if (serviceCountry == null)
					{
						AStoreLogger.Warning(string.Format("galsaren {0} is service anavailable country.", galsaren));
						this.OpenFlashFrame(FlashFrameName.SelectCountryStore);
						return;
					}
				}
			}
			// For example GALSAREN "45" with entries "450,45" stops at "450", which is not equal
			// to "45", so no notice is shown.
			string matchedCountry = string.Empty;
			// The first trimmed entry containing the GALSAREN is chosen. The notice shows only if that
			// entry is then exactly equal to the GALSAREN.
			if (this._emergencyCountrys != null)
			{
				string[] emergencyCountrys = this._emergencyCountrys;
				for (int i = 0; i < emergencyCountrys.Length; i++)
				{
					string country = emergencyCountrys[i];
					if (galsaren != null && country != null && country.Trim().Contains(galsaren))
					{
						matchedCountry = country.Trim();
						break;
					}
				}
			}
			if (matchedCountry != null && galsaren != null && matchedCountry == galsaren)
			{
				// Uses the ntp client created in PluginStartProcess; the window test matches the
				// one done at startup.
				DateTime referenceTimestamp = this.ntp.ReferenceTimestamp;
				if (referenceTimestamp.ToUniversalTime() > this._emergencyStartTime && this.ntp.ReferenceTimestamp.ToUniversalTime() < this._emergencyEndTime)
				{
					this.OpenFlashFrame(FlashFrameName.Parking, new AStorePeriodArgs(CommonResource.StringResource.AQuavilorApps357, CommonResource.StringResource.AQuavilorApps358, this._emergencyStartTime, this._emergencyEndTime, matchedCountry));
					return;
				}
			}
			// The store is changed before the main view model loads its model.
			this.ChangeStore(galsaren);
			this._mainShellVM.LoadModel();
		}

		/// <summary>
		/// The default device is reset to "NoDevice" before reinitializing. Unlike
		/// StoreInitProcess, the service-country check runs regardless of IsRegistryGALSAREN.
		/// </summary>
		protected void StoreChangeProcess(AStoreManagedArgs args)
		{
			this.StoreDefaultDeviceId = "NoDevice";
			this._currentStoreState = StoreState.StoreInitializing;
			this.InitializeStore(false);
			AStoreStoreNationInfoArgs aStoreStoreNationInfoArgs = args as AStoreStoreNationInfoArgs;
			// Nothing after the reinitialization happens unless args carry a nation info with a
			// StoreGALSAREN. Without one the store is reinitialized but no store is changed and no
			// model is loaded.
			if (aStoreStoreNationInfoArgs != null && this._registryEngine != null && aStoreStoreNationInfoArgs.StoreGALSAREN != null)
			{
				Country serviceCountry = this._registryEngine.GetServiceCountry(aStoreStoreNationInfoArgs.StoreGALSAREN);
				if (serviceCountry == null)
				{
					AStoreLogger.Warning(string.Format("galsaren {0} is service anavailable country.", aStoreStoreNationInfoArgs.StoreGALSAREN));
					this.OpenFlashFrame(FlashFrameName.SelectCountryStore);
					return;
				}
				string matchedCountry = string.Empty;
				if (this._emergencyCountrys != null)
				{
					string[] emergencyCountrys = this._emergencyCountrys;
					for (int i = 0; i < emergencyCountrys.Length; i++)
					{
						string country = emergencyCountrys[i];
						if (aStoreStoreNationInfoArgs.StoreGALSAREN != null && country.Trim().Contains(aStoreStoreNationInfoArgs.StoreGALSAREN))
						{
							matchedCountry = country.Trim();
							break;
						}
					}
				}
				if (matchedCountry != null && aStoreStoreNationInfoArgs.StoreGALSAREN != null && matchedCountry == aStoreStoreNationInfoArgs.StoreGALSAREN)
				{
					DateTime referenceTimestamp = this.ntp.ReferenceTimestamp;
					if (referenceTimestamp.ToUniversalTime() > this._emergencyStartTime && this.ntp.ReferenceTimestamp.ToUniversalTime() < this._emergencyEndTime)
					{
						this.OpenFlashFrame(FlashFrameName.Parking, new AStorePeriodArgs(CommonResource.StringResource.AQuavilorApps357, CommonResource.StringResource.AQuavilorApps358, this._emergencyStartTime, this._emergencyEndTime, matchedCountry));
						return;
					}
				}
				this.ChangeStore(aStoreStoreNationInfoArgs.StoreGALSAREN);
				this._mainShellVM.LoadModel();
			}
		}

		/// <summary>
		/// Order: reinitialize, go back to the prior store, clear the selected device and device
		/// groups, raise StoreBackProcessDisclaimer with false, then load or ask for a country.
		/// </summary>
		protected void StoreBackProcess()
		{
			this._currentStoreState = StoreState.StoreInitializing;
			this.InitializeStore(false);
			this.BackStore();
			this.CurrentSelectedDeviceID = string.Empty;
			this.StoreDefaultDeviceId = "NoDevice";
			this._deviceGroupList = new List<AStoreDeviceGroup>();
			EventHandler<DisclaimerAgree> storeBackProcessDisclaimer = this.StoreBackProcessDisclaimer;
			if (storeBackProcessDisclaimer != null)
			{
				storeBackProcessDisclaimer(this, new DisclaimerAgree(false));
			}
			// An empty GALSAREN after going back leads to country selection instead of loading the
			// model.
			if (string.IsNullOrEmpty(this.CurrentGALSAREN))
			{
				this.OpenFlashFrame(FlashFrameName.SelectCountryStore);
				return;
			}
			this._mainShellVM.LoadModel();
		}

		/// <summary>
		/// Returns the registry's Kies language lowercased, or "en-gb" when missing or empty;
		/// "EN-US" becomes "en-us".
		/// </summary>
		public string GetKiesLanguageCode
		{
			get
			{
				string languageCode = "en-gb";
				if (this._registryEngine != null && !string.IsNullOrEmpty(this._registryEngine.KiesLanguage))
				{
					languageCode = this._registryEngine.KiesLanguage;
				}
				return languageCode.ToLowerInvariant();
			}
		}

		/// <summary>
		/// Delegates to the host's version-check dialog.
		/// </summary>
		public void UpdatePlugin()
		{
			this._pluginHost.ShowVersionCheckDlg();
		}

		/// <summary>
		/// Credentials, real age and name-check flag are recorded before any follow-up job, since
		/// the AddWishList and ProductDetail cases read UserRealAge and UserNameAuthYn.
		/// </summary>
		private void LoginJob(UserLoginRequestArgs loginArgs)
		{
			this.UserLogined(loginArgs.emailId, loginArgs.userId, loginArgs.password);
			this._userRealAge = loginArgs.RealAge;
			this._userNameAuthYn = loginArgs.NameAuthYn;
			// Navigation history is reset only when a phone is selected.
			if (this.CurrentSelectPhoneStatus != SelectedPhoneStatus.NoSelectedPhone)
			{
				this.NavigateHistoryReset();
			}
			// The purchase-history request and limited downloads refresh run on every sign-in,
			// before the pending job is resumed.
			this.RequestService(AStoreServiceRequest.purchaseHistoryList, new System.Action<int, XDocument, object>(this.CallbackPurchaseHistoryList), new AStorePurchaseHistoryListRequestArgs("150", "1", "04", "09"));
			this.RefreshMyDownloadsForLimited();
			if (loginArgs.NextJobArgs != null)
			{
				// Read once before the switch; the age checks below compare against "450".
				string galsaRen = this.CurrentGALSAREN;
				switch (loginArgs.NextJobArgs.NextJobType)
				{
				// Nothing more is done here after the shared history request and refresh.
				case AStoreSignInNextJobType.MyDownloads:
					return;
				case AStoreSignInNextJobType.Purchase:
					// A plain purchase resumes as PurchaseAppFromSignIn, while the
					// name-verification variant resumes as PurchaseApp.
					this.DoManagerJob(AStoreManagerJob.PurchaseAppFromSignIn, null, loginArgs.NextJobArgs.PurchaseArgs);
					return;
				case AStoreSignInNextJobType.PurchaseNameVerification:
					this.DoManagerJob(AStoreManagerJob.PurchaseApp, null, loginArgs.NextJobArgs.PurchaseArgs);
					return;
				case AStoreSignInNextJobType.PurchaseHistory:
					AStoreStatic.AStoreManagerRef.Navigate(PageName.PurchaseHistoryList, loginArgs.NextJobArgs.PurchaseHistoryArgs);
					return;
				case AStoreSignInNextJobType.CardSetting:
				{
					AStoreSignInNextJobArgs nextJobArgs = loginArgs.NextJobArgs;
					if (nextJobArgs != null)
					{
						// The card-setting popup is opened with the PGUri carried by the next-job
						// args.
						this.Popup(PopupName.CardSetting, new AStoreUrlArgs(nextJobArgs.PGUri));
					}
					return;
				}
				case AStoreSignInNextJobType.AddWishList:
				{
					AStoreSignInNextJobArgs nextJobArgs = loginArgs.NextJobArgs;
					// For GALSAREN "450" only, age-restricted items need the user's real age to meet
					// the limit and a completed name check. If the user is too young, the wish is
					// dropped with no message. If the age is fine but the name check isn't done,
					// the name-check popup opens and the add continues through
					// CallbackServiceAddWish.
					if (galsaRen == "450" && AStoreUtil.CheckAdultCertification(nextJobArgs.AddWishListArgs.RestrictedAge))
					{
						if (AStoreUtil.ParseAgeLimit(nextJobArgs.AddWishListArgs.RestrictedAge) > this.UserRealAge)
						{
							return;
						}
						if (this.UserNameAuthYn)
						{
							this.RequestService(AStoreServiceRequest.addWishItem, nextJobArgs.AddWishListArgs.Callback, nextJobArgs.AddWishListArgs);
						}
						else
						{
							this.Popup(PopupName.NameCheck, new AStoreNameAuthForAddWishListArgs(new System.Action<AStoreAddWishListRequestArgs>(this.CallbackServiceAddWish), nextJobArgs.AddWishListArgs));
						}
					}
					else
					{
						this.RequestService(AStoreServiceRequest.addWishItem, nextJobArgs.AddWishListArgs.Callback, nextJobArgs.AddWishListArgs);
					}
					return;
				}
				case AStoreSignInNextJobType.GoToWishList:
				{
					// Opens the see-all wish list at page "1" with the count from settings.
					AStoreWishListRequestArgs args = new AStoreWishListRequestArgs(Settings.Default.WishListCount, "1");
					AStoreStatic.AStoreManagerRef.Navigate(PageName.WishListSeeAll, args);
					return;
				}
				case AStoreSignInNextJobType.PrePaidCardSetting:
				{
					AStoreSignInNextJobArgs nextJobArgs = loginArgs.NextJobArgs;
					if (nextJobArgs != null)
					{
						this.Popup(PopupName.PrePaidCardSetting);
					}
					return;
				}
				case AStoreSignInNextJobType.RecommendEmail:
				{
					AStoreSignInNextJobArgs nextJobArgs = loginArgs.NextJobArgs;
					this.OpenLayerPopup(LayerPopupName.EmailRecommended, nextJobArgs.RecommendEmailArgs);
					return;
				}
				case AStoreSignInNextJobType.AppsForMe:
					// The popup opens only if the user has not already agreed to recommendations.
					if (!CommonResource.StoreCommon.IsAgreeRecommend)
					{
						this.OpenLayerPopup(LayerPopupName.AppsForMe);
					}
					return;
				case AStoreSignInNextJobType.GoToProfileModify:
					AStoreStatic.AStoreManagerRef.Navigate(PageName.MyProfile);
					return;
				case AStoreSignInNextJobType.ProductDetail:
				{
					AStoreSignInNextJobArgs nextJobArgs = loginArgs.NextJobArgs;
					// Same age rule as AddWishList, but a user of sufficient age without a
					// completed name check gets only a logged error and no navigation, and a user
					// below the limit gets nothing.
					if (galsaRen == "450" && AStoreUtil.CheckAdultCertification(nextJobArgs.GoDetailPageArgs.RestrictedAge))
					{
						if (AStoreUtil.ParseAgeLimit(nextJobArgs.GoDetailPageArgs.RestrictedAge) <= this.UserRealAge)
						{
							if (this.UserNameAuthYn)
							{
								AStoreStatic.AStoreManagerRef.Navigate(PageName.ProductDetail, nextJobArgs.GoDetailPageArgs);
							}
							else
							{
								AStoreLogger.Error(string.Format("[AStoreCore] Failed to Navigation to DetailPage ", new object[0]));
							}
						}
					}
					else
					{
						AStoreStatic.AStoreManagerRef.Navigate(PageName.ProductDetail, nextJobArgs.GoDetailPageArgs);
					}
					return;
				}
				default:
					return;
				}
			}
		}
	}
}
