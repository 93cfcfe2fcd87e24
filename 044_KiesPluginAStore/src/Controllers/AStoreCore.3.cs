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
using Kies.Plugin.AStore.Models.CommonResource;

namespace Kies.Plugin.AStore.Controllers
{
	public abstract partial class AStoreCore
	{

		/// <summary>
		/// Install 완료시
		/// </summary>
		public event EventHandler<EventArgs> InstallCompleted
		{
			add { cl += value; }
			remove { cl -= value; }
		}

		/// <summary>
		/// CommonStore 완료시. AStoreMarketEntryHierarchy에서 AutoLogin 후, request 요청.
		/// </summary>
		public event EventHandler<EventArgs> StoreCommonReceived
		{
			add { cm += value; }
			remove { cm -= value; }
		}

		public event EventHandler<DisclaimerAgree> DisclaimerHandler
		{
			add { cn += value; }
			remove { cn -= value; }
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

		public string FakeCurrentGALSAREN
		{
			get
			{
				return _registryEngine.GetFakeCurrentStoreGALSAREN;
			}
		}

		/// <summary>
		/// Nothing is stored in this class; reads and writes go straight to the registry engine.
		/// </summary>
		public string CachedUserEmail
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
		/// Passes straight through to the registry engine, like CachedUserEmail.
		/// </summary>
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

		public String CurrentSelectedDevicePlatform { get; set; }

		public String CurrentSelectedDevicePlatformVer { get; set; }

		/// <summary>
		/// Returns the list itself, so callers that change it change the state kept here.
		/// </summary>
		public List<String> NameAuthCategoryIDList
		{
			get
			{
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

		protected int RequestService(AStoreServiceRequest serviceType, Action<Int32, XDocument, Object> callback, AStoreRequestArgs args, Object obj)
		{
			int requestId = 0;

			// Both run on every path, including the made-up reply path and the paths where nothing
			// is sent.
			SetSelectedDeviceInfo(args);
			SetShopInfo(args);

			// These list requests are the only ones that can be answered without the web engine.
			if ((AStoreServiceRequest.categoryProductList == serviceType) ||
			  (AStoreServiceRequest.subCategoryProductList == serviceType) ||
			  (AStoreServiceRequest.mainFeaturedSeeAll == serviceType) ||
			  (AStoreServiceRequest.mainNewProductSeeAll == serviceType) ||
			  (AStoreServiceRequest.topProductList == serviceType))
			{
				// For the five list types above, only these two args types can be sent. Any other
				// args type sends nothing and returns 0.
				if (args is AStoreCategoryProductListRequestArgs)
				{
					AStoreCategoryProductListRequestArgs sArgs = args as AStoreCategoryProductListRequestArgs;
					// Only when Status is "03" and the store is global-free is the request skipped
					// and an empty reply made up locally. Short-circuiting means
					// IsGlobalFreeStore, which needs _registryEngine, is read only for that
					// status.
					if (sArgs.Status == "03" && IsGlobalFreeStore)
					{
						// Every made-up reply gets the same id 10000, so two such calls can't be
						// told apart by id, and this id never comes from _webDataEngine.
						requestId = 10000;
						// The made-up reply is a "result" root holding totalCount "0" and
						// resultCode "0". The list handler gets this in place of a server
						// document.
						XDocument emptyXD = new XDocument(
								new XElement("result",
									new XElement("totalCount", "0"),
									new XElement("resultCode", "0")));
						
						// BeginInvoke queues the callback on the UI dispatcher, so it runs after
						// RequestService has returned, as a real reply would. The caller's obj is
						// not passed on; the callback gets null. This needs Application.Current to
						// exist.
						Application.Current.Dispatcher.BeginInvoke(callback, requestId, emptyXD, null);
					}
					else
					{
						// With no web engine or a blocked plugin, 0 is returned and the callback
						// never runs.
						if (_webDataEngine != null && !_isPluginBlocked)
						{					
							requestId = _webDataEngine.Request(serviceType, callback, args.GetArgumentStrings, obj);
						}
					}
				}
				else if (args is AStoreSeeAllListRequestArgs)
				{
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
				// All other request types go straight to the web engine.
				if (_webDataEngine != null && !_isPluginBlocked)
				{					
					requestId = _webDataEngine.Request(serviceType, callback, args.GetArgumentStrings, obj);
				}
			}

			return requestId;
		}

		/// <summary>
		/// Same as the four-argument overload with a null caller object.
		/// </summary>
		protected int RequestService(AStoreServiceRequest serviceType, Action<Int32, XDocument, Object> callback, AStoreRequestArgs args)
		{
			return RequestService(serviceType, callback, args, null);
		}

		public virtual void RefreshMyDownloadsForLimited()
		{
			// The reply goes to CallbackPurchaseHistoryListForLimited rather than the mapped
			// purchaseHistoryList handler.
			AStorePurchaseHistoryListRequestArgs purchaseHistoryArgs = new AStorePurchaseHistoryListRequestArgs("200", "1", "05", "09");
			RequestService(AStoreServiceRequest.purchaseHistoryList, CallbackPurchaseHistoryListForLimited, purchaseHistoryArgs);
		}
	}
}
