using System;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Web.Security;
using Microsoft.Win32;

using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.ControlPanels;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers.Commons
{
	public sealed partial class AStoreModelFactory
	{
		public AStoreModelFactory()
		{
			AStoreLogger.Information("AStoreModelFactory is created.");
		}

		/// <summary>
		/// The finalizer only logs. It does not call Dispose, so listeners are dropped only when a
		/// caller invokes Dispose explicitly.
		/// </summary>
		~AStoreModelFactory()
		{
			AStoreLogger.Information("AStoreModelFactory is destroyed.");
		}

		/// <summary>
		/// Detaches every listener from each event so subscribers stop receiving results from this
		/// factory. GetBannerProductListCompleted and GetProductListBySellerCompleted are not
		/// cleared here, so their subscribers stay attached.
		/// </summary>
		public void Dispose()
		{
			if (this.GetContinentListCompleted != null)
			{
				// GetInvocationList returns an array snapshot, so removing handlers from the event
				// while iterating over it is allowed. The null check is required because the field
				// is null when no one has subscribed.
				foreach (EventHandler<ContinentListArgs> handler in this.GetContinentListCompleted.GetInvocationList())
				{
					this.GetContinentListCompleted -= handler;
				}
			}
			if (this.GetProductCompleted != null)
			{
				foreach (EventHandler<ProductArgs> handler in this.GetProductCompleted.GetInvocationList())
				{
					this.GetProductCompleted -= handler;
				}
			}
			if (this.GetProductListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetProductListCompleted.GetInvocationList())
				{
					this.GetProductListCompleted -= handler;
				}
			}
			if (this.GetSubProductListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetSubProductListCompleted.GetInvocationList())
				{
					this.GetSubProductListCompleted -= handler;
				}
			}
			if (this.GetProductTop5ListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetProductTop5ListCompleted.GetInvocationList())
				{
					this.GetProductTop5ListCompleted -= handler;
				}
			}
			if (this.GetSubProductTop5ListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetSubProductTop5ListCompleted.GetInvocationList())
				{
					this.GetSubProductTop5ListCompleted -= handler;
				}
			}
			if (this.GetNewSeeAllListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetNewSeeAllListCompleted.GetInvocationList())
				{
					this.GetNewSeeAllListCompleted -= handler;
				}
			}
			if (this.GetHotSeeAllListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetHotSeeAllListCompleted.GetInvocationList())
				{
					this.GetHotSeeAllListCompleted -= handler;
				}
			}
			if (this.GetSearchResultListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetSearchResultListCompleted.GetInvocationList())
				{
					this.GetSearchResultListCompleted -= handler;
				}
			}
			if (this.GetSearchResultCategoryListCompleted != null)
			{
				foreach (EventHandler<CategoryListArgs> handler in this.GetSearchResultCategoryListCompleted.GetInvocationList())
				{
					this.GetSearchResultCategoryListCompleted -= handler;
				}
			}
			if (this.GetCategoryListCompleted != null)
			{
				foreach (EventHandler<CategoryListArgs> handler in this.GetCategoryListCompleted.GetInvocationList())
				{
					this.GetCategoryListCompleted -= handler;
				}
			}
			if (this.GetDeviceListCompleted != null)
			{
				foreach (EventHandler<DeviceListArgs> handler in this.GetDeviceListCompleted.GetInvocationList())
				{
					this.GetDeviceListCompleted -= handler;
				}
			}
			if (this.GetSingleStringValueCompleted != null)
			{
				foreach (EventHandler<SingleStringValueArgs> handler in this.GetSingleStringValueCompleted.GetInvocationList())
				{
					this.GetSingleStringValueCompleted -= handler;
				}
			}
			if (this.GetSimpleRequestResultComplete != null)
			{
				foreach (EventHandler<DataRequestResultArgs> handler in this.GetSimpleRequestResultComplete.GetInvocationList())
				{
					this.GetSimpleRequestResultComplete -= handler;
				}
			}
			if (this.GetBannerListCompleted != null)
			{
				foreach (EventHandler<BannerListArgs> handler in this.GetBannerListCompleted.GetInvocationList())
				{
					this.GetBannerListCompleted -= handler;
				}
			}
			if (this.GetMemberProfileArgsCompleted != null)
			{
				foreach (EventHandler<MemberProfileArgs> handler in this.GetMemberProfileArgsCompleted.GetInvocationList())
				{
					this.GetMemberProfileArgsCompleted -= handler;
				}
			}
			if (this.GetPurchaseProductListCompleted != null)
			{
				foreach (EventHandler<PurchaseProductListArgs> handler in this.GetPurchaseProductListCompleted.GetInvocationList())
				{
					this.GetPurchaseProductListCompleted -= handler;
				}
			}
			if (this.GetCouponListCompleted != null)
			{
				foreach (EventHandler<CouponListArgs> handler in this.GetCouponListCompleted.GetInvocationList())
				{
					this.GetCouponListCompleted -= handler;
				}
			}
			if (this.GetEligibleCouponProductListCompleted != null)
			{
				foreach (EventHandler<EligibleCouponProductListArgs> handler in this.GetEligibleCouponProductListCompleted.GetInvocationList())
				{
					this.GetEligibleCouponProductListCompleted -= handler;
				}
			}
			if (this.GetQuestionListCompleted != null)
			{
				foreach (EventHandler<QuestionListArgs> handler in this.GetQuestionListCompleted.GetInvocationList())
				{
					this.GetQuestionListCompleted -= handler;
				}
			}
			if (this.GetQnADetailCompleted != null)
			{
				foreach (EventHandler<QnADetailArgs> handler in this.GetQnADetailCompleted.GetInvocationList())
				{
					this.GetQnADetailCompleted -= handler;
				}
			}
			if (this.GetScreenShotCompleted != null)
			{
				foreach (EventHandler<ScreenShotArgs> handler in this.GetScreenShotCompleted.GetInvocationList())
				{
					this.GetScreenShotCompleted -= handler;
				}
			}
			if (this.GetCommentListCompleted != null)
			{
				foreach (EventHandler<CommentListArgs> handler in this.GetCommentListCompleted.GetInvocationList())
				{
					this.GetCommentListCompleted -= handler;
				}
			}
			if (this.GetProductDescriptioniCompleted != null)
			{
				foreach (EventHandler<SingleStringValueArgs> handler in this.GetProductDescriptioniCompleted.GetInvocationList())
				{
					this.GetProductDescriptioniCompleted -= handler;
				}
			}
			if (this.GetAlsoBoughtCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetAlsoBoughtCompleted.GetInvocationList())
				{
					this.GetAlsoBoughtCompleted -= handler;
				}
			}
			if (this.GetProductEventCompleted != null)
			{
				foreach (EventHandler<ProductEventArgs> handler in this.GetProductEventCompleted.GetInvocationList())
				{
					this.GetProductEventCompleted -= handler;
				}
			}
			if (this.GetMainHotProductListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetMainHotProductListCompleted.GetInvocationList())
				{
					this.GetMainHotProductListCompleted -= handler;
				}
			}
			if (this.GetMainNewProductListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetMainNewProductListCompleted.GetInvocationList())
				{
					this.GetMainNewProductListCompleted -= handler;
				}
			}
			if (this.GetMainTopProductCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetMainTopProductCompleted.GetInvocationList())
				{
					this.GetMainTopProductCompleted -= handler;
				}
			}
			if (this.GetPurchaseProductCompleted != null)
			{
				foreach (EventHandler<PurchaseProductArgs> handler in this.GetPurchaseProductCompleted.GetInvocationList())
				{
					this.GetPurchaseProductCompleted -= handler;
				}
			}
			if (this.GetStringResourceCompleted != null)
			{
				foreach (EventHandler<StringResourceArgs> handler in this.GetStringResourceCompleted.GetInvocationList())
				{
					this.GetStringResourceCompleted -= handler;
				}
			}
			if (this.GetStoreCommonCompleted != null)
			{
				foreach (EventHandler<StoreCommonArgs> handler in this.GetStoreCommonCompleted.GetInvocationList())
				{
					this.GetStoreCommonCompleted -= handler;
				}
			}
			if (this.GetWishListCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetWishListCompleted.GetInvocationList())
				{
					this.GetWishListCompleted -= handler;
				}
			}
			if (this.GetWishListPanelCompleted != null)
			{
				foreach (EventHandler<ProductListArgs> handler in this.GetWishListPanelCompleted.GetInvocationList())
				{
					this.GetWishListPanelCompleted -= handler;
				}
			}
		}


		public event EventHandler<ContinentListArgs> GetContinentListCompleted;
		public event EventHandler<StringResourceArgs> GetStringResourceCompleted;
		public event EventHandler<StoreCommonArgs> GetStoreCommonCompleted;
		public event EventHandler<CategoryListArgs> GetCategoryListCompleted;
		public event EventHandler<ProductListArgs> GetWishListCompleted;
		public event EventHandler<ProductListArgs> GetWishListPanelCompleted;
		public event EventHandler<ProductListArgs> GetMainTopProductCompleted;
		public event EventHandler<BannerListArgs> GetBannerListCompleted;
		public event EventHandler<ProductListArgs> GetMainNewProductListCompleted;
		public event EventHandler<ProductListArgs> GetMainHotProductListCompleted;
		public event EventHandler<ProductListArgs> GetProductListCompleted;
		public event EventHandler<ProductListArgs> GetSubProductListCompleted;
		public event EventHandler<ProductListArgs> GetProductTop5ListCompleted;
		public event EventHandler<ProductListArgs> GetSubProductTop5ListCompleted;
		public event EventHandler<ProductListArgs> GetNewSeeAllListCompleted;
		public event EventHandler<ProductListArgs> GetHotSeeAllListCompleted;
		public event EventHandler<ProductListArgs> GetBannerProductListCompleted;
		public event EventHandler<ProductArgs> GetProductCompleted;
		public event EventHandler<ProductListArgs> GetAlsoBoughtCompleted;
		public event EventHandler<ProductListArgs> GetSearchResultListCompleted;
		public event EventHandler<CategoryListArgs> GetSearchResultCategoryListCompleted;
		public event EventHandler<PurchaseProductListArgs> GetPurchaseProductListCompleted;
		public event EventHandler<PurchaseProductArgs> GetPurchaseProductCompleted;
		public event EventHandler<QuestionListArgs> GetQuestionListCompleted;
		public event EventHandler<QnADetailArgs> GetQnADetailCompleted;
		public event EventHandler<CouponListArgs> GetCouponListCompleted;
		public event EventHandler<EligibleCouponProductListArgs> GetEligibleCouponProductListCompleted;
		public event EventHandler<ProductListArgs> GetProductListBySellerCompleted;
		public event EventHandler<MemberProfileArgs> GetMemberProfileArgsCompleted;
		public event EventHandler<DeviceListArgs> GetDeviceListCompleted;
		public event EventHandler<SingleStringValueArgs> GetSingleStringValueCompleted;
		public event EventHandler<DataRequestResultArgs> GetSimpleRequestResultComplete;
		public event EventHandler<ScreenShotArgs> GetScreenShotCompleted;
		public event EventHandler<CommentListArgs> GetCommentListCompleted;
		public event EventHandler<SingleStringValueArgs> GetProductDescriptioniCompleted;
		public event EventHandler<ProductEventArgs> GetProductEventCompleted;

		#region ProductDetail

		/// <summary>
		/// Pattern shared by every *Model method: nothing is parsed unless someone is listening. A
		/// nonzero result code produces an args object that carries the error and no Result. A
		/// parse failure produces args with Error set but ErrorCode left unset. The handler is
		/// always raised exactly once per call while any listener is attached.
		/// </summary>
		public void GetDeviceListModel(int requestID, XDocument xDoc)
		{
			// Copying the event to a local first means a listener that unsubscribes between the
			// null check and the call cannot cause a NullReferenceException.
			EventHandler<DeviceListArgs> handler = this.GetDeviceListCompleted;
			if (handler != null)
			{
				DeviceListArgs args = new DeviceListArgs();
				// RequestID is echoed back so a listener can match this reply to the request it
				// sent, since several requests may share one event.
				args.RequestID = requestID;

				// The server's result code is checked before the body is read. The code "0" means
				// success, and any other value, compared as a string, is passed to the listener as
				// the error.
				ResultDataVerification verification = ParsingResultCode(xDoc);
				if (verification.ErrorCode != "0")
				{
					args.Error = verification.Error;
					args.ErrorCode = verification.ErrorCode;
				}
				else
				{
					// Parsing exceptions are caught and reported through args.Error rather than
					// thrown, so the listener is still called even when the reply is malformed.
					try
					{
						args.Result = ParsingDeviceList(xDoc);
					}
					catch (Exception e)
					{
						args.Error = e.Message;
					}
				}

				handler(this, args);
			}
		}

		#endregion

		#region Menu Event

		/// <summary>
		/// Same flow as GetDeviceListModel, applied to the continent and region reply.
		/// </summary>
		public void GetContinentListModel(int requestID, XDocument xDoc)
		{
			EventHandler<ContinentListArgs> handler = this.GetContinentListCompleted;
			if (handler != null)
			{
				ContinentListArgs args = new ContinentListArgs();
				args.RequestID = requestID;

				ResultDataVerification verification = ParsingResultCode(xDoc);
				if (verification.ErrorCode != "0")
				{
					args.Error = verification.Error;
					args.ErrorCode = verification.ErrorCode;
				}
				else
				{
					try
					{
						args.Result = ParsingContinentList(xDoc);
					}
					catch (Exception e)
					{
						args.Error = e.Message;
					}
				}

				handler(this, args);
			}
		}

		#endregion Menu Event

		#region Category Event

		/// <summary>
		/// Same flow as GetDeviceListModel, applied to the category reply.
		/// </summary>
		public void GetCategoryListModel(int requestID, XDocument xDoc)
		{
			EventHandler<CategoryListArgs> handler = this.GetCategoryListCompleted;
			if (handler != null)
			{
				CategoryListArgs args = new CategoryListArgs();
				args.RequestID = requestID;

				ResultDataVerification verification = ParsingResultCode(xDoc);
				if (verification.ErrorCode != "0")
				{
					args.Error = verification.Error;
					args.ErrorCode = verification.ErrorCode;
				}
				else
				{
					try
					{
						args.Result = ParsingCategoryList(xDoc);
					}
					catch (Exception e)
					{
						args.Error = e.Message;
					}
				}

				handler(this, args);
			}
		}

		#endregion Category Event

		#region Main Event

		///
		/// Make Top Product data when Get TopProductList is Completed
		///
		public void GetMainTopProductModel(int requestID, XDocument xDoc)
		{
			// Top products share the ProductListArgs type with the other product lists. Only this
			// path reorders the list by ranking after parsing.
			EventHandler<ProductListArgs> handler = this.GetMainTopProductCompleted;
			if (handler != null)
			{
				ProductListArgs args = new ProductListArgs();
				args.RequestID = requestID;

				ResultDataVerification verification = ParsingResultCode(xDoc);
				if (verification.ErrorCode != "0")
				{
					args.Error = verification.Error;
					args.ErrorCode = verification.ErrorCode;
				}
				else
				{
					try
					{
						ProductList productList = ParsingProductList(xDoc);
						// Ranking conversion runs inside the try block, so a failure there is
						// reported through args.Error the same way a parse failure is.
						productList.Products = ConvertRankingProductList(productList.Products);
						args.Result = productList;
					}
					catch (Exception e)
					{
						args.Error = e.Message;
					}
				}

				handler(this, args);
			}
		}

		#endregion Main Event
	}
}
