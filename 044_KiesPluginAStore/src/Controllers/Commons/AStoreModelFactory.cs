/*
 * Turns XML responses from the store's services into model objects and hands each one to
 * subscribers through the completion event that matches the kind of request. Most Get...Model
 * methods follow the same path: copy their event into a local, stop at once if nobody listens,
 * check the response's result code with ParsingResultCode, run one or more parsers when the code
 * is "0", then raise the event once with args carrying the request ID and either a Result or an
 * Error. Server-reported failures and exceptions thrown while parsing both travel back inside the
 * args, never as exceptions to the caller. Some product-list paths renumber products by position,
 * the banner path replaces short banner lists with AStoreUtil.GetTempBanner output, and several
 * detail paths keep only the first parsed item. Dispose detaches handlers from the events it
 * lists.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers.Commons
{
	public sealed partial class AStoreModelFactory
	{
		/// <summary>
		/// Each event reports the outcome of one Get...Model call; its args hold the caller's
		/// request ID plus either a Result or Error and ErrorCode, so one subscriber can serve
		/// several in-flight requests and tell them apart by RequestID.
		/// </summary>
		public event EventHandler<ContinentListArgs> GetContinentListCompleted;
		public event EventHandler<StringResourceArgs> GetStringResourceCompleted;
		public event EventHandler<StoreCommonArgs> GetStoreCommonCompleted;
		public event EventHandler<CategoryListArgs> GetCategoryListCompleted;
		/// <summary>
		/// Many events share ProductListArgs, so attaching a handler to the wrong one still
		/// compiles; only the event itself decides which Get...Model method raises it.
		/// </summary>
		public event EventHandler<ProductListArgs> GetWishListCompleted;
		public event EventHandler<ProductListArgs> GetMainTopProductCompleted;
		public event EventHandler<BannerListArgs> GetBannerListCompleted;
		public event EventHandler<ProductListArgs> GetMainNewProductListCompleted;
		public event EventHandler<ProductListArgs> GetMainHotProductListCompleted;
		public event EventHandler<ProductListArgs> GetProductListCompleted;
		public event EventHandler<ProductListArgs> GetSubProductListCompleted;
		public event EventHandler<ProductListArgs> GetNewSeeAllListCompleted;
		public event EventHandler<ProductListArgs> GetHotSeeAllListCompleted;
		public event EventHandler<ProductListArgs> GetBannerProductListCompleted;
		public event EventHandler<ProductArgs> GetProductCompleted;
		/// <summary>
		/// Both seller events use SellerArgs but are raised by different methods with different
		/// parsers: GetSellerDetailModel raises the first, GetSellerInfoDetailModel the second.
		/// </summary>
		public event EventHandler<SellerArgs> GetSellerCompleted;
		public event EventHandler<SellerArgs> GetSellerInformationCompleted;
		public event EventHandler<ProductListArgs> GetSearchResultListCompleted;
		public event EventHandler<CategoryListArgs> GetSearchResultCategoryListCompleted;
		public event EventHandler<PurchaseProductListArgs> GetPurchaseProductListCompleted;
		public event EventHandler<PurchaseProductArgs> GetPurchaseProductCompleted;
        public event EventHandler<CouponListArgs> GetCouponListCompleted;
        public event EventHandler<EligibleCouponProductListArgs> GetEligibleCouponProductListCompleted;
        public event EventHandler<ProductListArgs> GetProductListBySellerCompleted;
        public event EventHandler<ProductListArgs> GetMainProductListCompleted;

		/// <summary>
		/// Raised by GetMemberProfileModel.
		/// </summary>
		public event EventHandler<MemberProfileArgs> GetMemberProfileArgsCompleted;
		public event EventHandler<ProductDetailDescArgs> GetProductDetailDescCompleted;
        public event EventHandler<ScreenShotArgs> GetProductDetailSShotCompleted;
        public event EventHandler<ScreenMovieArgs> GetProductDetailMovieCompleted;
        public event EventHandler<ProductEventArgs> GetProductDetailEventCompleted;
        public event EventHandler<CommentListArgs> GetProductDetailCommentCompleted;
        public event EventHandler<ProductListArgs> GetRelatedAppsCompleted;

        /// <summary>
        /// Construction only logs; every event starts empty, so each Get...Model call returns
        /// without parsing anything until a subscriber attaches to its event.
        /// </summary>
        public AStoreModelFactory()
        {
            AStoreLogger.Information("AStoreModelFactory is created.");
        }

        /// <summary>
        /// The finalizer only writes a log line and does not detach handlers; clearing subscribers
        /// is left to Dispose.
        /// </summary>
        ~AStoreModelFactory()
        {
            AStoreLogger.Information("AStoreModelFactory is destroyed.");
        }

        /// <summary>
        /// Clears the events named in the blocks below, one block per event, so this factory stops
        /// holding references to their subscribers; an event loses its handlers here only if it has
        /// its own block.
        /// </summary>
        public void Dispose()
        {
            // The null check skips events with no subscribers, since calling GetInvocationList on
            // a null delegate would throw a NullReferenceException.
            if (GetContinentListCompleted != null)
            {
                // GetInvocationList returns a separate array, so removing handlers from the event
                // while looping over that array does not disturb the loop; after the last removal
                // the event field is null.
                foreach (EventHandler<ContinentListArgs> handler in GetContinentListCompleted.GetInvocationList())
                    GetContinentListCompleted -= handler;
            }

            if (GetProductCompleted != null)
            {
                foreach (EventHandler<ProductArgs> handler in GetProductCompleted.GetInvocationList())
                    GetProductCompleted -= handler;
            }

             if (GetSellerCompleted != null)
            {
                foreach (EventHandler<SellerArgs> handler in GetSellerCompleted.GetInvocationList())
                    GetSellerCompleted -= handler;
            }

             if (GetSellerInformationCompleted != null)
            {
                foreach (EventHandler<SellerArgs> handler in GetSellerInformationCompleted.GetInvocationList())
                    GetSellerInformationCompleted -= handler;
            }

            if (GetProductListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetProductListCompleted.GetInvocationList())
                    GetProductListCompleted -= handler;
            }

            if (GetSubProductListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetSubProductListCompleted.GetInvocationList())
                    GetSubProductListCompleted -= handler;
            }

            if (GetNewSeeAllListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetNewSeeAllListCompleted.GetInvocationList())
                    GetNewSeeAllListCompleted -= handler;
            }

            if (GetHotSeeAllListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetHotSeeAllListCompleted.GetInvocationList())
                    GetHotSeeAllListCompleted -= handler;
            }


            if (GetSearchResultListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetSearchResultListCompleted.GetInvocationList())
                    GetSearchResultListCompleted -= handler;
            }

            if (GetSearchResultCategoryListCompleted != null)
            {
                foreach (EventHandler<CategoryListArgs> handler in GetSearchResultCategoryListCompleted.GetInvocationList())
                    GetSearchResultCategoryListCompleted -= handler;
            }

            if (GetCategoryListCompleted != null)
            {
                foreach (EventHandler<CategoryListArgs> handler in GetCategoryListCompleted.GetInvocationList())
                    GetCategoryListCompleted -= handler;
            }

            if (GetBannerListCompleted != null)
            {
                foreach (EventHandler<BannerListArgs> handler in GetBannerListCompleted.GetInvocationList())
                    GetBannerListCompleted -= handler;
            }

            if (GetMemberProfileArgsCompleted != null)
            {
                foreach (EventHandler<MemberProfileArgs> handler in GetMemberProfileArgsCompleted.GetInvocationList())
                    GetMemberProfileArgsCompleted -= handler;
            }

            if (GetPurchaseProductListCompleted != null)
            {
                foreach (EventHandler<PurchaseProductListArgs> handler in GetPurchaseProductListCompleted.GetInvocationList())
                    GetPurchaseProductListCompleted -= handler;
            }

            if (GetCouponListCompleted != null)
            {
                foreach (EventHandler<CouponListArgs> handler in GetCouponListCompleted.GetInvocationList())
                    GetCouponListCompleted -= handler;
            }

            if (GetEligibleCouponProductListCompleted != null)
            {
                foreach (EventHandler<EligibleCouponProductListArgs> handler in GetEligibleCouponProductListCompleted.GetInvocationList())
                    GetEligibleCouponProductListCompleted -= handler;
            }
            
            if (GetMainTopProductCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetMainTopProductCompleted.GetInvocationList())
                    GetMainTopProductCompleted -= handler;
            }

            if (GetMainNewProductListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetMainNewProductListCompleted.GetInvocationList())
                    GetMainNewProductListCompleted -= handler;
            }

            if (GetMainHotProductListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetMainHotProductListCompleted.GetInvocationList())
                    GetMainHotProductListCompleted -= handler;
            }

             if (GetPurchaseProductCompleted != null)
            {
                foreach (EventHandler<PurchaseProductArgs> handler in GetPurchaseProductCompleted.GetInvocationList())
                    GetPurchaseProductCompleted -= handler;
            }

            if (GetStringResourceCompleted != null)
            {
                foreach (EventHandler<StringResourceArgs> handler in GetStringResourceCompleted.GetInvocationList())
                    GetStringResourceCompleted -= handler;
            }

            if (GetStoreCommonCompleted != null)
            {
                foreach (EventHandler<StoreCommonArgs> handler in GetStoreCommonCompleted.GetInvocationList())
                    GetStoreCommonCompleted -= handler;
            }

            if (GetWishListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetWishListCompleted.GetInvocationList())
                    GetWishListCompleted -= handler;
            }

            if (GetMainProductListCompleted != null)
            {
                foreach (EventHandler<ProductListArgs> handler in GetMainProductListCompleted.GetInvocationList())
                    GetMainProductListCompleted -= handler;
            }

            if (GetProductDetailDescCompleted != null)
            {
                foreach (EventHandler<ProductDetailDescArgs> handler in GetProductDetailDescCompleted.GetInvocationList())
                    GetProductDetailDescCompleted -= handler;
            }

            if (GetProductDetailSShotCompleted != null)
            {
                foreach (EventHandler<ScreenShotArgs> handler in GetProductDetailSShotCompleted.GetInvocationList())
                    GetProductDetailSShotCompleted -= handler;
            }

            if (GetProductDetailMovieCompleted != null)
            {
                foreach (EventHandler<ScreenMovieArgs> handler in GetProductDetailMovieCompleted.GetInvocationList())
                    GetProductDetailMovieCompleted -= handler;
            }

            if (GetProductDetailEventCompleted != null)
            {
                foreach (EventHandler<ProductEventArgs> handler in GetProductDetailEventCompleted.GetInvocationList())
                    GetProductDetailEventCompleted -= handler;
            }

            if (GetProductDetailCommentCompleted != null)
            {
                foreach (EventHandler<CommentListArgs> handler in GetProductDetailCommentCompleted.GetInvocationList())
                    GetProductDetailCommentCompleted -= handler;
            }
            return;
        }

        /// <summary>
        /// Reference shape for the methods below: parse only when someone listens, treat result
        /// code "0" as success, and always raise the event exactly once when a handler exists,
        /// whatever the outcome.
        /// </summary>
        public void GetContinentListModel(int requestID, XDocument xDoc, object obj)
		{
			// Copying the event into a local before the null check means the delegate that was
			// tested is the one invoked, even if another thread detaches the last handler in
			// between.
			var handler = GetContinentListCompleted;
            if(handler != null)
		    {
                // Args are built and the document parsed only when a subscriber exists; with none,
                // the response is dropped without its result code being read.
                ContinentListArgs args=new ContinentListArgs();
                args.RequestID=requestID;
				// ParsingResultCode yields the response's ErrorCode and Error; the string "0" is
				// the only code this method accepts as success.
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				// Any other code is passed through with its message and Result is left at its
				// default, so subscribers must check Error or ErrorCode before reading Result.
				if(resultData.ErrorCode != "0")
				{
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						// A parse failure is reported through Error with the exception message
						// only; ErrorCode is not set on this path, which lets a subscriber tell a
						// parse failure from a server-reported one.
						args.Result = ParsingContinentList(xDoc);
					}
					catch(Exception e) {
						args.Error = e.Message;
					}
				}
		        // The handler runs synchronously on the calling thread and outside the try block,
		        // so an exception thrown by a subscriber propagates to whoever called this method.
		        handler(this, args);
			}
		}

        /// <summary>
        /// Same check, parse and raise flow as GetContinentListModel, with ParsingCategoryList
        /// building the result.
        /// </summary>
        public void GetCategoryListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetCategoryListCompleted;
            if (handler != null)
            {
                CategoryListArgs args = new CategoryListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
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

        /// <summary>
        /// Same flow, but the parsed products are renumbered through ConvertRankingProductList so
        /// each carries its position in the response as Ranking.
        /// </summary>
        public void GetMainTopProductModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetMainTopProductCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        var productList = ParsingProductList(xDoc);
                        // Products is replaced by a new list whose items are ranked 1, 2, 3 and so
                        // on in document order; if Products is null, the List constructor throws
                        // and the catch below turns that into Error.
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

        /// <summary>
        /// Copies the sequence into a new List and writes Ranking onto each product in order,
        /// starting at 1; for products A, B and C the ranks become 1, 2 and 3. The list is new, but
        /// the ranks are set on the product objects it holds, which are the same objects the input
        /// sequence yields.
        /// </summary>
        private List<Product> ConvertRankingProductList(IEnumerable<Product> originalList)
        {
            int currentRanking = 0;
            List<Product> list = new List<Product>(originalList);
            
                    foreach (Product product in list)
                    {
                        // Pre-increment makes the first rank 1 rather than 0; an empty input
                        // returns an empty list and assigns nothing.
                        product.Ranking = ++currentRanking;

                    }

                    return list;
        }

        /// <summary>
        /// Same flow as the list methods, with an extra rule on how many banners the parsed result
        /// holds.
        /// </summary>
        public void GetBannerListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetBannerListCompleted;
            if (handler != null)
            {
                BannerListArgs args = new BannerListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingBannerList(xDoc);
                        // With fewer than three banners, including none, the parsed result is
                        // passed to AStoreUtil.GetTempBanner and its return value replaces Result;
                        // with three or more the parsed result is kept. Two parsed banners
                        // therefore go through GetTempBanner, three do not. A null Banners makes
                        // Count() throw, which the catch reports as Error.
                        if (args.Result.Banners.Count() < 3)
                        {
                            var templist = AStoreUtil.GetTempBanner(args.Result);
                            args.Result = templist;
                        }

                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }

        }

        /// <summary>
        /// Plain product-list parse with no ranking step, unlike the top-product and general
        /// product-list methods.
        /// </summary>
        public void GetMainNewProductModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetMainNewProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }

        }

        /// <summary>
        /// Same unranked parse as GetMainNewProductModel, raised on the hot-list event.
        /// </summary>
        public void GetMainHotProductListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetMainHotProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }

        }

        /// <summary>
        /// Unranked product-list parse; Ranking is not assigned here.
        /// </summary>
        public void GetHotSeeAllListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetHotSeeAllListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }

        }

        /// <summary>
        /// Unranked product-list parse, mirroring GetHotSeeAllListModel but raised on the new
        /// see-all event.
        /// </summary>
        public void GetNewSeeAllListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetNewSeeAllListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }

        }

        /// <summary>
        /// Unranked product-list parse raised on GetBannerProductListCompleted.
        /// </summary>
        public void GetBannerProductListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetBannerProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }
        }

        /// <summary>
        /// Ranked product list: after parsing, ConvertRankingProductList numbers the products from
        /// 1 in response order.
        /// </summary>
        public void GetProductListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        var productList = ParsingProductList(xDoc);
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

        /// <summary>
        /// Identical to GetProductListModel, ranking included, but raised on the sub-list event.
        /// </summary>
        public void GetSubProductListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetSubProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        var productList = ParsingProductList(xDoc);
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

        /// <summary>
        /// Treats result code "10" as success as well as "0"; per the inline note that code means
        /// no items. Both codes run ParsingProductList, so with "10" the subscriber gets whatever
        /// the parser builds from that response, with Error unset.
        /// </summary>
        public void GetSearchResultListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetSearchResultListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                // The branches are ordered the other way round from the other methods: success is
                // tested first and every other code falls through to the error branch.
                if (resultData.ErrorCode == "0" || resultData.ErrorCode == "10") // No item, but it 's not error.
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                else
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                handler(this, args);
            }

        }

        /// <summary>
        /// Uses ParsingSearchResultCategoryList instead of ParsingCategoryList, and unlike the
        /// search product list only code "0" counts as success here.
        /// </summary>
        public void GetSearchResultCategoryListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetSearchResultCategoryListCompleted;
            if (handler != null)
            {
                CategoryListArgs args = new CategoryListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingSearchResultCategoryList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }

        }

        /// <summary>
        /// Same flow with ParsingPurchaseProductList building the result.
        /// </summary>
        public void GetPurchaseProductListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetPurchaseProductListCompleted;
            if (handler != null)
            {
                PurchaseProductListArgs args = new PurchaseProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingPurchaseProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }
        }


        /// <summary>
        /// Unranked product-list parse raised on the wish-list event.
        /// </summary>
        public void GetWishListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetWishListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }
        }

        /// <summary>
        /// Same flow with ParsingCouponList building the result.
        /// </summary>
        public void GetCouponListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetCouponListCompleted;
            if (handler != null)
            {
                CouponListArgs args = new CouponListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingCouponList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }
        }

        /// <summary>
        /// Builds one EligibleCouponList from three parses of the same document: the product list,
        /// the coupon info and the total count.
        /// </summary>
        public void GetEligibleCouponProductListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetEligibleCouponProductListCompleted;
            if (handler != null)
            {
                EligibleCouponProductListArgs args = new EligibleCouponProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Result is assigned before the parsers run, so if a later parse throws,
                        // the subscriber receives a partly filled Result together with Error;
                        // Error must be checked first.
                        args.Result = new EligibleCouponList();
                        args.Result.ProductList = ParsingProductList(xDoc);
                        args.Result.CouponInfo = ParsingEligibleCoupon(xDoc);
                        args.Result.TotalCount = ParsingTotalCount(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler(this, args);
            }
        }


        /// <summary>
        /// Ranked product list, numbered from 1 in response order, raised on the by-seller event.
        /// </summary>
        public void GetProductListBySellerModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetProductListBySellerCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        var productList = ParsingProductList(xDoc);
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

        /// <summary>
        /// Ranked product list, same as GetProductListBySellerModel, raised on the main
        /// product-list event.
        /// </summary>
        public void GetMainProductListModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetMainProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs();
                args.RequestID = requestID;
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
                if (resultData.ErrorCode != "0")
                {
                    args.Error = resultData.Error;
                    args.ErrorCode = resultData.ErrorCode;
                }
                else
                {
                    try
                    {
                        var productList = ParsingProductList(xDoc);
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

		#region [ Read once for productdetail]
		/// <summary>
		/// Same flow with ParsingMemberProfile building the result; raised on
		/// GetMemberProfileArgsCompleted.
		/// </summary>
		public void GetMemberProfileModel(int requestID, XDocument xDoc, object obj)
		{
			var handler = GetMemberProfileArgsCompleted;
            if(handler != null) {
				MemberProfileArgs args=new MemberProfileArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						args.Result = ParsingMemberProfile(xDoc);
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Reuses ParsingProductList and keeps only the first product of the response as the single
		/// Result.
		/// </summary>
		public void GetProductDetailModel(int requestID, XDocument xDoc, object obj) {
			var handler = GetProductCompleted;
            if(handler != null) {
				ProductArgs args=new ProductArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						var productList= ParsingProductList(xDoc);
						// A null list or null Products leaves Result unset with no Error; an empty
						// Products still reaches First(), which throws InvalidOperationException,
						// and the catch reports that message as Error.
						if(productList!=null && productList.Products!=null)
						{
							var product=productList.Products.First();
							args.Result = product;
						}
						
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}
		
		/// <summary>
		/// Takes the first entry from AStoreModelParsingUtil.ParsingProductDetailDesc; when the
		/// parser yields nothing, First() throws and its message becomes Error.
		/// </summary>
		public void GetProductDetailDescModel(int requestID, XDocument xDoc, object obj) {
			var handler = GetProductDetailDescCompleted;
            if(handler != null) {
				ProductDetailDescArgs args=new ProductDetailDescArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						args.Result = AStoreModelParsingUtil.ParsingProductDetailDesc(xDoc).First();
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Takes the first parsed screen movie, with the same empty-sequence behaviour as
		/// GetProductDetailDescModel.
		/// </summary>
		public void GetProductDetailMovieModel(int requestID, XDocument xDoc, object obj) {
			var handler = GetProductDetailMovieCompleted;
            if(handler != null) {
				ScreenMovieArgs args=new ScreenMovieArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						args.Result = AStoreModelParsingUtil.ParsingScreenMovie(xDoc).First();
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Passes the whole ParsingScreenShot result through without picking a single item.
		/// </summary>
		public void GetProductDetailSShotModel(int requestID, XDocument xDoc, object obj) {
			var handler = GetProductDetailSShotCompleted;
            if(handler != null) {
				ScreenShotArgs args=new ScreenShotArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						args.Result = ParsingScreenShot(xDoc);
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Same flow with ParsingProductEvent building the result.
		/// </summary>
		public void GetProductDetailEventModel(int requestID, XDocument xDoc, object obj) {
			var handler = GetProductDetailEventCompleted;
            if(handler != null) {
				ProductEventArgs args=new ProductEventArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						args.Result = ParsingProductEvent(xDoc);
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Combines the parsed comment list with two values read separately from the same document,
		/// the total count and the login flag.
		/// </summary>
		public void GetProductDetailCommentModel(int requestID, XDocument xDoc, object obj) {
			var handler = GetProductDetailCommentCompleted;
            if(handler != null) {
				CommentListArgs args=new CommentListArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						args.Result = ParsingCommentList(xDoc);
						// Both writes go into the object ParsingCommentList returned; if it
						// returned null, the NullReferenceException is caught and reported as
						// Error.
						args.Result.TotalCount = ParsingTotalCount(xDoc);
						args.Result.LoginYN = ParsingLoginYN(xDoc);
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Unranked product-list parse raised on GetRelatedAppsCompleted.
		/// </summary>
		public void GetRelatedAppsProductModel(int requestID, XDocument xDoc, object obj)
		{
			var handler = GetRelatedAppsCompleted;
            if(handler != null) {
				ProductListArgs args=new ProductListArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						args.Result = ParsingProductList(xDoc);
					}
					catch(Exception e) {
						args.Error = e.Message;
					}
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Keeps only the first purchase from the parsed purchase detail.
		/// </summary>
		public void GetPurchaseProductModel(int requestID, XDocument xDoc, object obj)
        {
            var handler = GetPurchaseProductCompleted;
            if(handler != null) {
				PurchaseProductArgs args=new PurchaseProductArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						// An empty PurchaseProducts makes First() throw InvalidOperationException,
						// and a null one throws as well; in both cases the catch turns the
						// exception message into Error.
						args.Result = ParsingPurchaseProductDetail(xDoc).PurchaseProducts.First();
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Keeps the first seller returned by AStoreModelParsingUtil.ParsingSeller.
		/// </summary>
		public void GetSellerDetailModel(int requestID, XDocument xDoc, object obj)
		{
			var handler = GetSellerCompleted;
            if(handler != null) {
				SellerArgs args=new SellerArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						var sellerList= AStoreModelParsingUtil.ParsingSeller(xDoc);
						// The list is checked before First(), so a null or empty seller list gives
						// no Result and no Error instead of an exception message.
						if(sellerList!=null && sellerList.Count()>0)
						{
							var seller=sellerList.First();
							args.Result = seller;
						}
						
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Same guarded first-item pick as GetSellerDetailModel, using
		/// AStoreModelParsingUtil.ParsingSellerInfo and raising GetSellerInformationCompleted.
		/// </summary>
		public void GetSellerInfoDetailModel(int requestID, XDocument xDoc, object obj)
		{
			var handler = GetSellerInformationCompleted;
            if(handler != null) {
				SellerArgs args=new SellerArgs();
                args.RequestID=requestID;
				ResultDataVerification resultData=ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0") {
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						var sellerInfoList= AStoreModelParsingUtil.ParsingSellerInfo(xDoc);
						// As in GetSellerDetailModel, a null or empty parse gives a subscriber
						// neither Result nor Error.
						if(sellerInfoList!=null && sellerInfoList.Count()>0)
						{
							var seller = sellerInfoList.First();
							args.Result = seller;
						}
						
					}
					catch(Exception e) {
						args.Error = e.Message;
					}	
				}
		        handler(this, args);
			}
		}

		/// <summary>
		/// Unlike the other methods, this one takes no extra object parameter and skips the
		/// result-code check, so the whole document goes straight to the string-resource parser.
		/// </summary>
		public void GetStringResourceModel(int requestID,XDocument xDoc)
		{
			var handler = GetStringResourceCompleted;
            if(handler != null)
		    {
                StringResourceArgs args=new StringResourceArgs();
                args.RequestID=requestID;
                // Only a thrown exception marks failure on this path, and ErrorCode is never set.
                try
                {
                    args.Result = AStoreStringResParsingUtil.ParsingStringResource(xDoc);
                }
				catch(Exception e) 
				{
					args.Error = e.Message;
				}
                handler(this, args);
			}
		}

		/// <summary>
		/// Takes no extra object parameter but does check the result code, treating "0" as success
		/// like the other methods.
		/// </summary>
		public void GetStoreCommonModel(int requestID,XDocument xDoc)
		{
			var handler = GetStoreCommonCompleted;
            if(handler != null)
		    {
                StoreCommonArgs args=new StoreCommonArgs();
                args.RequestID=requestID;
                // A code other than "0" leaves Result at its default and skips ParsingStoreCommon
                // entirely.
                ResultDataVerification resultData = ParsingResultCode(xDoc);//resultCode parsing
				if(resultData.ErrorCode != "0")
				{
					args.Error = resultData.Error;
					args.ErrorCode = resultData.ErrorCode;
				}else {
					try {
						args.Result = ParsingStoreCommon(xDoc);
					}
					catch(Exception e) {
						args.Error = e.Message;
					}
				}
                GetStoreCommonCompleted(this, args);
			}
		}
		#endregion
    }
}
