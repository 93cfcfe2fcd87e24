/*
 * Exposes a store core's events, session and registry-backed properties, and sends service
 * requests to a web data engine. Each event uses explicit add and remove accessors over a private
 * delegate field. Many properties forward to a registry engine, and some of them return a default
 * when it is null. RequestService adds device and shop details to the arguments and then either
 * sends the request through the web data engine or, for some list requests, answers at once with
 * an empty result on the dispatcher. GetServiceCallBackFunction picks the handler for each
 * response type, and Dispose releases the engines and detaches subscribers from four events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Kies.Interface.StoreService;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public abstract partial class AStoreCore
	{
		// Subscribers of the events below.
		private EventHandler<EventArgs> _pluginInitializedHandler;
		/// <summary>
		/// Each field holds the combined delegate for one event below, and stays null until
		/// something subscribes.
		/// </summary>
		private EventHandler<LoginStateArgs> _loginStateChangedHandler;
		private EventHandler<SelectedPhoneChangedArgs> _selectedPhoneChangedHandler;
		/// <summary>
		/// Holds the subscribers of PurchaseCompleted, whose add and remove accessors write to this
		/// field.
		/// </summary>
		private EventHandler<PurchaseCompleteEventArgs> cj;
		private EventHandler<SelectedPhoneChangedArgs> _dummyDeviceConnectedHandler;
		private EventHandler<EventArgs> _installCompletedHandler;
		private EventHandler<EventArgs> _storeCommonReceivedHandler;
		private EventHandler<DisclaimerAgree> _disclaimerHandler;
		/// <summary>
		/// Uses a custom delegate type rather than EventHandler&lt;T&gt;, so handlers must match
		/// the signature of AStoreWebDownloadEventHandler.
		/// </summary>
		private AStoreWebDownloadEventHandler _webDownloadHandler;

		
		/// <summary>
		/// Plugin 초기화 완료시 Event 발생 
		/// </summary>
		public event EventHandler<EventArgs> PlguinInitialized
		{
			// Adding builds a new combined delegate. Removing a handler that was never added
			// leaves the field unchanged, and removing the last one sets it back to null.
			add { _pluginInitializedHandler += value; }
			remove { _pluginInitializedHandler -= value; }
		}

		/// <summary>
		/// Login 변경시 Event 발생 
		/// </summary>
		public event EventHandler<LoginStateArgs> LoginStateChanged
		{
			add { _loginStateChangedHandler += value; }
			remove { _loginStateChangedHandler -= value; }
		}
		

		/// <summary>
		/// DropDown으로 Apps이벤트 발생 시 
		/// </summary>
		public event EventHandler<SelectedPhoneChangedArgs> SelectedPhoneChanged
		{
			add { _selectedPhoneChangedHandler += value; }
			remove { _selectedPhoneChangedHandler -= value; }
		}

		/// <summary>
		/// 구매 완료시
		/// </summary>
		public event EventHandler<PurchaseCompleteEventArgs> PurchaseCompleted
		{
			add { cj += value; }
			remove { cj -= value; }
		}

		/// <summary>
		/// 미연결 기기 상태 
		/// </summary>
		public event EventHandler<SelectedPhoneChangedArgs> DummyDeviceConnected
		{
			add { _dummyDeviceConnectedHandler += value; }
			remove { _dummyDeviceConnectedHandler -= value; }
		}

		/// <summary>
		/// Install 완료시
		/// </summary>
		public event EventHandler<EventArgs> InstallCompleted
		{
			add { _installCompletedHandler += value; }
			remove { _installCompletedHandler -= value; }
		}

		/// <summary>
		/// CommonStore 완료시. AStoreMarketEntryHierarchy에서 AutoLogin 후, request 요청.
		/// </summary>
		public event EventHandler<EventArgs> StoreCommonReceived
		{
			add { _storeCommonReceivedHandler += value; }
			remove { _storeCommonReceivedHandler -= value; }
		}

		/// <summary>
		/// Follows the same accessor pattern as the events above, with DisclaimerAgree as the
		/// argument type.
		/// </summary>
		public event EventHandler<DisclaimerAgree> DisclaimerHandler
		{
			add { _disclaimerHandler += value; }
			remove { _disclaimerHandler -= value; }
		}

		public event AStoreWebDownloadEventHandler AStoreWebDownloadHandler
		{
			add { _webDownloadHandler += value; }
			remove { _webDownloadHandler -= value; }
		}

		internal AStoreWebDataEngine WebDataEngine
		{
			get
			{
				// Returns null once Dispose has cleared the engine, so callers must check the
				// result.
				return _webDataEngine;
			}
		}

		public bool IsQA
		{
			get
			{
				// Without a registry engine, for example after Dispose, this flag and the two
				// testing flags below read as false.
				if (_registryEngine == null)
					return false;
				else
					return _registryEngine.IsQA;
			}			
		}

		public bool IsTesting
		{
			get
			{
				if (_registryEngine == null)
					return false;
				else
                    return _registryEngine.IsTesting;
			}
		}

		public bool IsPaymentTesting
		{
			get
			{
				if (_registryEngine == null)
					return false;
				else
					return _registryEngine.IsPaymentTesting;
			}
		}
	
		/// <summary>
		/// No null check on _registryEngine, so unlike IsQA this throws once Dispose has run. The
		/// same holds for the store address, nation, language, GALSAREN and cached credential properties
		/// below.
		/// </summary>
		public bool IsGlobalFreeStore
		{
			get
			{
				return _registryEngine.IsGlobalFreeStore;
			}
		}

		public string GetCurrentStoreAddress
		{
			get
			{
				// Reads the address from the registry engine on every call, so the value follows
				// any change the engine makes.
				return _registryEngine.GetCurrentStoreUri;
			}
		}

		protected string GetCurrentStoreNation
		{
			get
			{
				return _registryEngine.GetCurrentStoreNationCode;
			}
		}

		protected string GetKiesLanguage
		{
			get
			{
				return _registryEngine.KiesLanguage;
			}
		}

		/// <summary>
		/// Returns UnChecked when there is no registry engine. Otherwise the result depends on both
		/// CurrentGALSAREN and the current StoreCommon.disclaimerVersion.
		/// </summary>
		protected DisclaimerType IsCurrentStoreCheckedDisclaimer
		{
			get
			{
				if (_registryEngine == null)
					return DisclaimerType.UnChecked;
				else
					return _registryEngine.IsDisclaimerCheckedStore(CurrentGALSAREN, StoreCommon.disclaimerVersion);
			}
		}

		/// <summary>
		/// Previous, current and fake GALSAREN values all come straight from the registry engine,
		/// and none of them is cached here.
		/// </summary>
		public string PreviousGALSAREN
		{
			get
			{
				return _registryEngine.GetPreviousStoreGALSAREN;
			}
		}

		public string CurrentGALSAREN
		{
			get
			{
				return _registryEngine.GetCurrentStoreGALSAREN;
			}
		}

		public string FakeCurrentGALSAREN
		{
			get
			{
				return _registryEngine.GetFakeCurrentStoreGALSAREN;
			}
		}

		public string CachedUserEmail
		{
			get
			{
				// Reads and writes go directly to the registry engine, and the property itself
				// stores nothing.
				return _registryEngine.CachedEmail;
			}
			set
			{
				_registryEngine.CachedEmail = value;
			}
		}

		public string CachedUserPassword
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

		public String CurrentUserID
		{
			// Code in the same assembly can set this, while CurrentEMailID can be set only inside
			// this class.
			get;
			internal set;
		}

		public String CurrentEMailID
		{
			get;
			private set;
		}

		/// <summary>
		/// These shop and device properties are plain auto-properties. RequestService passes args
		/// to SetSelectedDeviceInfo and SetShopInfo for every request.
		/// </summary>
		public String CurrentShopID { get; set; }

		public String CurrentSelectedDeviceID { get; set; }

		public String CurrentSelectedDeviceGrpID { get; set; }

		public String CurrentSelectedDeviceName { get; set; }

		public String CurrentSelectedDevicePlatform { get; set; }

		public String CurrentSelectedDevicePlatformVer { get; set; }
		
		/// <summary>
		/// Only code inside this class can change the three payment flags.
		/// </summary>
		public Boolean IsEnableCyberCash { get; private set; }

		public Boolean IsEnablePrepaidCard { get; private set; }

		public Boolean IsEnableCreditCard { get; private set; }

		public SelectedPhoneStatus CurrentSelectPhoneStatus
		{
			get
			{
				return _currentSelectPhoneStatus;
			}
			set
			{
				// Setting the status raises no event. SelectedPhoneChanged subscribers hear
				// nothing from this setter.
				_currentSelectPhoneStatus = value;
			}
		}

		public AStoreUserLoginState CurrentUserLoginState
		{
			get
			{
				return _userLoginState;
			}
			set
			{
				// Plain field wrapper. Changing the state here does not raise LoginStateChanged.
				_userLoginState = value;
			}
		}

		public List<String> NameAuthCategoryIDList
		{
			get
			{
				// Returns the list itself, not a copy, so a caller that adds or removes IDs
				// changes the core's own list.
				return _nameAuthCategoryIDList;
			}
		}

		public int UserRealAge
		{
			get
			{
				return _userRealAge;
			}
			set
			{
				_userRealAge = value;
			}
		}

		public bool UserNameAuthYn
		{
			get
			{
				return _userNameAuthYn;
			}
			set
			{
				_userNameAuthYn = value;
			}
		}

		public StoreState CurrentStoreState
		{
			get
			{
				// Callers can only read this state, and it changes only inside the class.
				return _currentStoreState;
			}
		}

		public AStoreMarketingWebEventArgs MarketingWebArg
		{
			get;
			set;
		}

        public string StoreDefaultDeviceId
        {
            get
            {
                return _storeDefaultDeviceId;
            }
            set
            {
                _storeDefaultDeviceId = value;
            }
        }

		/// <summary>
		/// Maps a request type to the handler for its response. Most types hand the response to a
		/// model-factory method. Store-common, purchase, download, install and notification
		/// responses go to this class's own callbacks instead. The method is virtual, so a derived
		/// class can replace or extend the mapping.
		/// </summary>
		protected virtual Action<Int32, XDocument, Object> GetServiceCallBackFunction(AStoreServiceRequest serviceType)
		{
			Action<Int32, XDocument, Object> action = null;

			switch (serviceType)
			{
				case AStoreServiceRequest.storeInitDataEx:
					// The store-common response is handled by the core rather than the model
					// factory.
					action = (requestID, param, obj) =>
					{
						CallbackStoreCommon(requestID, param, obj);
					};
					break;
				case AStoreServiceRequest.footerNationality:
					action = (requestID, param, obj) =>
					{
						// The null check runs when the response arrives, not when the lambda is
						// built, so a response that arrives after Dispose has cleared
						// _modelFactory is dropped.
						if (_modelFactory != null)
						{
							_modelFactory.GetContinentListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.categoryList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetCategoryListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.topProductList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetMainTopProductModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.mainBanner:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetBannerListModel(requestID, param, obj);
						}
					};
					break;					
				case AStoreServiceRequest.mainNewProduct:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetMainNewProductModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.mainFeatured:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetMainHotProductListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.productDetail:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetProductDetailModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.sellerDetail:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetSellerDetailModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.sellerInfoDetail:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetSellerInfoDetailModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.categoryProductList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetProductListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.subCategoryProductList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetSubProductListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.mainNewProductSeeAll:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetNewSeeAllListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.mainFeaturedSeeAll:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetHotSeeAllListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.bannerList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetBannerProductListModel(requestID, param, obj);
						}
					};
					break;						
				case AStoreServiceRequest.purchaseHistoryList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetPurchaseProductListModel(requestID, param, obj);
						}
					};
					break;						
				case AStoreServiceRequest.purchaseHistoryDetail:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetPurchaseProductModel(requestID, param, obj);
						}
					};
					break;						
				case AStoreServiceRequest.searchResultIndexListEx:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetSearchResultListModel(requestID, param, obj);
						}
					};
					break;
                case AStoreServiceRequest.searchResultCategoryList:
                    action = (requestID, param, obj) =>
                    {
                        if (_modelFactory != null)
                        {
                            _modelFactory.GetSearchResultCategoryListModel(requestID, param, obj);
                        }
                    };
                    break;
				case AStoreServiceRequest.memberProfile:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetMemberProfileModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.wishList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetWishListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.myCouponList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetCouponListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.eligibleCouponList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetEligibleCouponProductListModel(requestID, param, obj);
						}
					};
					break;
				// The purchase, download and install types call core callbacks directly, without
				// the model-factory null check.
				case AStoreServiceRequest.purchaseCompleteEx:
					action = (requestID, param, obj) =>
					{
						CallbackPurchaseComplete(requestID, param, obj);
					};
					break;
				// PPC and cyber-cash completions fall through to one shared handler.
				case AStoreServiceRequest.purchasePPCComplete:
				case AStoreServiceRequest.purchaseCyberCashComplete:
					action = (requestID, param, obj) =>
					{
						CallbackCyberPpcPurchaseComplete(requestID, param, obj);
					};
					break;
				case AStoreServiceRequest.purchaseMicroComplete:
					action = (requestID, param, obj) =>
					{
						CallbackMicroPurchaseComplete(requestID, param, obj);
					};
					break;
				case AStoreServiceRequest.downLoad:
					action = (requestID, param, obj) =>
					{
						CallbackDownLoad(requestID, param, obj);
					};
					break;
				case AStoreServiceRequest.installEx:
					action = (requestID, param, obj) =>
					{
						CallbackInstall(requestID, param, obj);
					};
          break;
        // Follows the same pattern as the other model-factory cases. Only the factory method
        // differs.
        case AStoreServiceRequest.productListBySeller:
          action = (requestID, param, obj) =>
          {
            if (_modelFactory != null)
            {
              _modelFactory.GetProductListBySellerModel(requestID, param, obj);
            }
          };
          break;
				// Notification responses also go to a core callback rather than the model factory.
				case AStoreServiceRequest.notification:
					action = (requestID, param, obj) =>
					{
						CallbackNotification(requestID, param, obj);
					};
					break;
				case AStoreServiceRequest.mainProductList:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetMainProductListModel(requestID, param, obj);
						}
					};
					break;
				case AStoreServiceRequest.description:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetProductDetailDescModel(requestID, param, obj);
						}
					};
				break;
				case AStoreServiceRequest.screenShot:
					action = (requestID, param, obj) =>
					{
						if (_modelFactory != null)
						{
							_modelFactory.GetProductDetailSShotModel(requestID, param, obj);
						}
					};
				break;
				case AStoreServiceRequest.screenMovie:
					action = (requestID, param, obj) =>
					{
						if(_modelFactory != null)
						{
							_modelFactory.GetProductDetailMovieModel(requestID, param, obj);
						}
					};
				break;
				case AStoreServiceRequest.productEvent:
					action = (requestID, param, obj) =>
					{
						if(_modelFactory != null)
						{
							_modelFactory.GetProductDetailEventModel(requestID, param, obj);
						}
					};
				break;
				case AStoreServiceRequest.productCommentList:
					action = (requestID, param, obj) =>
					{
						if(_modelFactory != null)
						{
							_modelFactory.GetProductDetailCommentModel(requestID, param, obj);
						}
					};
				break;
				case AStoreServiceRequest.relatedApps:
					action = (requestID, param, obj) =>
					{
						if(_modelFactory != null)
						{
							_modelFactory.GetRelatedAppsProductModel(requestID, param, obj);
						}
					};
				break;
				// An unmapped type logs a critical error and leaves action null, so the caller
				// receives a null callback.
				default:
				AStoreLogger.CriticalError("[AStoreCore] GetServiceCallBackFunction default process!!");
				break;
			}
			
			return action;
		}

        /// <summary>
        /// Records agreement under the same GALSAREN and disclaimerVersion pair that
        /// IsCurrentStoreCheckedDisclaimer looks up. When there is no registry engine, nothing is
        /// recorded.
        /// </summary>
        protected void AgreeStoreDisclaimer()
        {
            // Without a registry engine the agreement is dropped, and
            // IsCurrentStoreCheckedDisclaimer then reports UnChecked.
            if (_registryEngine != null)
            {
                _registryEngine.AddDisclaimerCheckedStore(CurrentGALSAREN, StoreCommon.disclaimerVersion);
            }
        }

		/// <summary>
		/// Returns the request ID from the web data engine. It returns 10000 when an empty result
		/// is made up locally, and 0 when nothing is sent. The callback receives the request ID,
		/// the response XML and obj.
		/// </summary>
		protected int RequestService(AStoreServiceRequest serviceType, Action<Int32, XDocument, Object> callback, AStoreRequestArgs args, Object obj)
		{
			int requestId = 0;

			// These two calls run before any branch, so args is passed to them even when no
			// request goes out.
			SetSelectedDeviceInfo(args);
			SetShopInfo(args);

			// Only these five list types can be answered with a local empty result. Every other
			// type goes straight to the web data engine.
			if ((AStoreServiceRequest.categoryProductList == serviceType) ||
			  (AStoreServiceRequest.subCategoryProductList == serviceType) ||
			  (AStoreServiceRequest.mainFeaturedSeeAll == serviceType) ||
			  (AStoreServiceRequest.mainNewProductSeeAll == serviceType) ||
			  (AStoreServiceRequest.topProductList == serviceType))
			{
				// For these five types, args must be one of the two checked argument types. Any
				// other type sends nothing and returns 0.
				if (args is AStoreCategoryProductListRequestArgs)
				{
					AStoreCategoryProductListRequestArgs sArgs = args as AStoreCategoryProductListRequestArgs;
					// Status "03" together with a global free store skips the network. Any other
					// status, or a store that isn't global free, sends the request normally.
					if (sArgs.Status == "03" && IsGlobalFreeStore)
					{
						requestId = 10000;
						// Builds a result with totalCount 0 and resultCode 0. The model factory
						// therefore gets a well-formed empty list instead of no response.
						XDocument emptyXD = new XDocument(
								new XElement("result",
									new XElement("totalCount", "0"),
									new XElement("resultCode", "0")));
						
						// BeginInvoke queues the callback on the UI dispatcher, so it runs after
						// RequestService has returned, and obj is passed as null.
						Application.Current.Dispatcher.BeginInvoke(callback, requestId, emptyXD, null);
					}
					else
					{
						// When the plugin is blocked or the engine has been disposed, no request
						// is made, requestId stays 0 and the callback never runs.
						if (_webDataEngine != null && !_isPluginBlocked)
						{					
							requestId = _webDataEngine.Request(serviceType, callback, args.GetArgumentStrings, obj);
						}
					}
				}
				else if (args is AStoreSeeAllListRequestArgs)
				{
					// Same short-circuit as the branch above, applied to see-all list arguments.
					AStoreSeeAllListRequestArgs sArgs = args as AStoreSeeAllListRequestArgs;
					if (sArgs.Status == "03" && IsGlobalFreeStore)
					{
						requestId = 10000;
						XDocument emptyXD = new XDocument(
								new XElement("result",
									new XElement("totalCount", "0"),
									new XElement("resultCode", "0")));
						Application.Current.Dispatcher.BeginInvoke(callback, requestId, emptyXD, null);
					}
					else
					{
						if (_webDataEngine != null && !_isPluginBlocked)
						{					
							requestId = _webDataEngine.Request(serviceType, callback, args.GetArgumentStrings, obj);
						}
					}
				}
			}
			else
			{
				// Every other request type goes to the web data engine, under the same blocked and
				// disposed guard.
				if (_webDataEngine != null && !_isPluginBlocked)
				{					
					requestId = _webDataEngine.Request(serviceType, callback, args.GetArgumentStrings, obj);
				}
			}

			// A caller cannot tell "not sent" from a real request except by the value 0.
			return requestId;
		}

		/// <summary>
		/// For a callback that takes no caller object.
		/// </summary>
		protected int RequestService(AStoreServiceRequest serviceType, Action<Int32, XDocument> callback, AStoreRequestArgs args)
		{
			// Adapts a two-argument callback to the three-argument form by ignoring obj. A null
			// callback stays null rather than being wrapped.
			Action<Int32, XDocument, Object> callbackWithObject = null;
			if (callback != null)
			{
				callbackWithObject = (requestId, xDoc, obj) => callback(requestId, xDoc);
			}

			return RequestService(serviceType, callbackWithObject, args, null);
		}

		protected int RequestService(AStoreServiceRequest serviceType, Action<Int32, XDocument, Object> callback, AStoreRequestArgs args)
		{
			// Convenience overload that sends no caller object, so the callback receives null as
			// its third argument.
			return RequestService(serviceType, callback, args, null);
		}

		public virtual void RefreshMyDownloadsForLimited()
		{
			// The four fixed strings go unchanged into the purchase-history request arguments.
			AStorePurchaseHistoryListRequestArgs purchaseHistoryArgs = new AStorePurchaseHistoryListRequestArgs("200", "1", "05", "09");
			// The returned request ID is discarded, so this refresh cannot be matched or tracked
			// later.
			RequestService(AStoreServiceRequest.purchaseHistoryList, CallbackPurchaseHistoryListForLimited, purchaseHistoryArgs);
		}

		/// <summary>
		/// 사용된 객체를 Dispose함.
		/// </summary>
		public virtual void Dispose()
		{
			// The registry engine is only released, not disposed. Every property that reads it
			// without a null check throws afterwards.
			if (_registryEngine != null)
			{
				_registryEngine = null;
			}

			// Each engine is disposed and then set to null. A second call to Dispose therefore
			// skips these steps instead of disposing twice.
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

			// Once this is null, any model-factory callback from GetServiceCallBackFunction that
			// is still queued does nothing.
			if (_modelFactory != null)
			{
				_modelFactory.Dispose();
				_modelFactory = null;
			}
	
			// GetInvocationList returns a copy, so removing handlers from ModelLoaded inside the loop
			// doesn't disturb the loop. When it ends, ModelLoaded is null.
			if (ModelLoaded != null)
			{
				EventHandler<ModelLoadedEventArgs> p_EventCommon;
				foreach (Delegate itemCommon in ModelLoaded.GetInvocationList())
				{
					p_EventCommon = (EventHandler<ModelLoadedEventArgs>)itemCommon;
					ModelLoaded -= p_EventCommon;
				}
			}

			// Removes each LoginStateChanged subscriber one by one, the same way as the
			// ModelLoaded loop, and leaves the field null.
			if (_loginStateChangedHandler != null)
			{
				EventHandler<LoginStateArgs> p_EventCommon;
				foreach (Delegate itemCommon in _loginStateChangedHandler.GetInvocationList())
				{
					p_EventCommon = (EventHandler<LoginStateArgs>)itemCommon;
					_loginStateChangedHandler -= p_EventCommon;
				}
			}

			// SelectedPhoneChanged and DummyDeviceConnected subscribers are detached in the same
			// way.
			if (_selectedPhoneChangedHandler != null)
			{
				EventHandler<SelectedPhoneChangedArgs> p_EventCommon;
				foreach (Delegate itemCommon in _selectedPhoneChangedHandler.GetInvocationList())
				{
					p_EventCommon = (EventHandler<SelectedPhoneChangedArgs>)itemCommon;
					_selectedPhoneChangedHandler -= p_EventCommon;
				}
			}

			if (_dummyDeviceConnectedHandler != null)
			{
				EventHandler<SelectedPhoneChangedArgs> p_EventCommon;
				foreach (Delegate itemCommon in _dummyDeviceConnectedHandler.GetInvocationList())
				{
					p_EventCommon = (EventHandler<SelectedPhoneChangedArgs>)itemCommon;
					_dummyDeviceConnectedHandler -= p_EventCommon;
				}
			}

			// Logs after all releases, so this message marks the end of Dispose.
			AStoreLogger.Information("AStoreCore is disposed");
		}
	}
}
