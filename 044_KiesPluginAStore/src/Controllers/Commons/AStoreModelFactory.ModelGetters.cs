/*
 * Turns XML responses from the store server into result-argument objects and raises the matching
 * completion event for each kind of request, such as banners, product lists, coupons, Q&A,
 * comments, member profiles and product details. Most public Get...Model methods follow the same
 * path. Each copies its event to a local and returns quietly if nobody subscribes, stamps the
 * request id, and checks the result code with ParsingResultCode. Only when that code is "0" does
 * it call the matching Parsing... helper, inside a try block whose exception message becomes the
 * args' Error. Server-reported errors fill both Error and ErrorCode, parse exceptions fill only
 * Error, and in both cases the event still fires with no Result; GetProductDetailModel instead
 * shows a server error to the user, navigates home and raises nothing. The private
 * ParsingStoreCommon reads shop-wide settings and icon values into the StoreCommon object and, as
 * a side effect, updates the manager's notification flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Model Factory Class
    /// </summary>
    public sealed partial class AStoreModelFactory
    {

#region - Private Method

        #endregion

        #region - 참조 Method

        /// <summary>
        /// Banner List data MVVM
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetBannerListModel(int requestID, XDocument xDoc)
        {
            // Copying the event into a local before the null check is the usual .NET pattern: a
            // subscriber removed on another thread between the check and the call cannot cause a
            // null invocation. Each getter below repeats this shape, and with no subscriber the
            // XML is not inspected at all.
            EventHandler<BannerListArgs> handler = GetBannerListCompleted;
            if (handler != null)
            {
                var args = new BannerListArgs();
                // RequestID echoes the caller's id so that a subscriber with several requests in
                // flight can tell which one this reply answers.
                args.RequestID = requestID;

                // ParsingResultCode reads the server's result code and message from the document.
                // The string "0" is the only code treated as success; any other value takes the
                // error branch and skips content parsing.
                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    // Both message and code are passed on. Subscribers can therefore tell a
                    // server-reported failure, which carries a non-"0" ErrorCode, from a local
                    // parse failure in the catch below, which sets only Error.
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    // Parsing is wrapped so that malformed or incomplete XML does not escape to
                    // the caller. The exception is turned into an error message on the args and
                    // the event still fires.
                    try
                    {
                        args.Result = ParsingBannerList(xDoc);
                    }
                    catch (Exception e)
                    {
                        // Result stays unset here and ErrorCode is not assigned, so the message
                        // alone signals that the response could not be read.
                        args.Error = e.Message;
                    }
                }

                // Once a subscriber exists, the event is raised on every path: success, server
                // error and parse failure all reach it.
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Product List data MVVM For pnlNewAppList_Initialized
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetMainNewProductModel(int requestID, XDocument xDoc)
        {
            // Same flow as the banner getter, but it publishes ProductListArgs from the shared
            // product-list parser. The new, hot, see-all, banner-product, search, wish-list and
            // also-bought getters differ from this one only in the event they raise.
            EventHandler<ProductListArgs> handler = GetMainNewProductListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The parsed list is published as is, without the
                        // ConvertRankingProductList step applied by the Top5, sub-list and seller
                        // getters.
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Product hot List data MVVM For pnlHotAppList_Initialized
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetMainHotProductListModel(int requestID, XDocument xDoc)
        {
            // Raises GetMainHotProductListCompleted; parsing and error handling are identical to
            // the new-product getter, so the two stay aligned only if both are edited together.
            EventHandler<ProductListArgs> handler = GetMainHotProductListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Hot Product Total See All handler
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetHotSeeAllListModel(int requestID, XDocument xDoc)
        {
            // See-all variant for the hot list. Subscribers of GetHotSeeAllListCompleted receive
            // the same ProductListArgs shape as the main hot list, with only RequestID
            // distinguishing one reply from another.
            EventHandler<ProductListArgs> handler = GetHotSeeAllListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// New Product Total See All handler
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetNewSeeAllListModel(int requestID, XDocument xDoc)
        {
            // See-all variant for the new list; it raises GetNewSeeAllListCompleted with the
            // unconverted product list.
            EventHandler<ProductListArgs> handler = GetNewSeeAllListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Banner product List data MVVM
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetBannerProductListModel(int requestID, XDocument xDoc)
        {
            // Products tied to a banner are parsed by the same product-list parser and raised
            // through GetBannerProductListCompleted.
            EventHandler<ProductListArgs> handler = this.GetBannerProductListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Product Top5 List data MVVM
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetProductTop5ListModel(int requestID, XDocument xDoc)
        {
            // Unlike the plain list getters, this one passes the parsed products through
            // ConvertRankingProductList before publishing. The same parse, convert, assign
            // sequence appears in the product-list, sub-Top5, sub-list and by-seller getters.
            EventHandler<ProductListArgs> handler = GetProductTop5ListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The parsed object is held in a local so its Products can be replaced
                        // before it is attached. If either the parse or the conversion throws,
                        // args.Result is never assigned.
                        var parsed = ParsingProductList(xDoc);
                        parsed.Products = ConvertRankingProductList(parsed.Products);
                        args.Result = parsed;
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Product list data MVVM
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetProductListModel(int requestID, XDocument xDoc)
        {
            // Publishes through GetProductListCompleted with the ranking conversion applied, the
            // same as the Top5 getter.
            EventHandler<ProductListArgs> handler = GetProductListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Parse, convert and assign run in this order, so subscribers only ever
                        // see the converted Products, never the raw parsed ones.
                        var parsed = ParsingProductList(xDoc);
                        parsed.Products = ConvertRankingProductList(parsed.Products);
                        args.Result = parsed;
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Sub Product Top5 List data MVVM
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetSubProductTop5ListModel(int requestID, XDocument xDoc)
        {
            // Sub-list Top5 counterpart; it raises GetSubProductTop5ListCompleted after the
            // ranking conversion.
            EventHandler<ProductListArgs> handler = GetSubProductTop5ListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        var parsed = ParsingProductList(xDoc);
                        parsed.Products = ConvertRankingProductList(parsed.Products);
                        args.Result = parsed;
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Sub Product list data
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetSubProductListModel(int requestID, XDocument xDoc)
        {
            // Sub product list with the ranking conversion, raised through
            // GetSubProductListCompleted.
            EventHandler<ProductListArgs> handler = GetSubProductListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        var parsed = ParsingProductList(xDoc);
                        parsed.Products = ConvertRankingProductList(parsed.Products);
                        args.Result = parsed;
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Search Result List Data
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetSearchResultListModel(int requestID, XDocument xDoc)
        {
            // Search results use the plain product-list parser without the ranking conversion.
            EventHandler<ProductListArgs> handler = GetSearchResultListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Search Result category list model
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetSearchResultCategoryListModel(int requestID, XDocument xDoc)
        {
            // Categories of a search result come from ParsingSearchResultCategoryList and are
            // published as CategoryListArgs rather than a product list.
            EventHandler<CategoryListArgs> handler = GetSearchResultCategoryListCompleted;
            if (handler != null)
            {
                var args = new CategoryListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Purchase Product List
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetPurchaseProductListModel(int requestID, XDocument xDoc)
        {
            // Purchased products have their own parser and args type, PurchaseProductListArgs,
            // separate from the product-list shape used by most getters here.
            EventHandler<PurchaseProductListArgs> handler = GetPurchaseProductListCompleted;
            if (handler != null)
            {
                var args = new PurchaseProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Wish List data
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetWishListModel(int requestID, XDocument xDoc)
        {
            // Wish list read with the plain product-list parser and raised through
            // GetWishListCompleted.
            EventHandler<ProductListArgs> handler = GetWishListCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Wish List Data For pnlWishListPanel
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetWishListPanelModel(int requestID, XDocument xDoc)
        {
            // The panel variant parses the same way but raises its own event,
            // GetWishListPanelCompleted, so subscribers of the two events never receive each
            // other's replies.
            EventHandler<ProductListArgs> handler = this.GetWishListPanelCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Coupon List Data
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetCouponListModel(int requestID, XDocument xDoc)
        {
            // Coupon list: the same result-code gate, then ParsingCouponList into CouponListArgs.
            EventHandler<CouponListArgs> handler = GetCouponListCompleted;
            if (handler != null)
            {
                var args = new CouponListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Q&A List Data
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetQuestionListModel(int requestID, XDocument xDoc)
        {
            // Q&A list: the same result-code gate, then ParsingQuestionList into QuestionListArgs.
            EventHandler<QuestionListArgs> handler = GetQuestionListCompleted;
            if (handler != null)
            {
                var args = new QuestionListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingQuestionList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Eligible Coupon Product List
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetEligibleCouponProductListModel(int requestID, XDocument xDoc)
        {
            // Builds one EligibleCouponList from three readings of the same document: the product
            // list, the eligible coupon info and a total count.
            EventHandler<EligibleCouponProductListArgs> handler = GetEligibleCouponProductListCompleted;
            if (handler != null)
            {
                var args = new EligibleCouponProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Result is created before the three parsers run. If a later parser
                        // throws, subscribers get a partly filled Result together with Error; a
                        // failure in ParsingTotalCount, for example, leaves ProductList and
                        // CouponInfo set but TotalCount at its initial value.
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Product List data by seller
        /// </summary>
        /// <param name="requestID">request ID</param>
        /// <param name="xDoc">xml document</param>
        public void GetProductListBySellerModel(int requestID, XDocument xDoc)
        {
            // Seller's product list, with the ranking conversion applied before it is published
            // through GetProductListBySellerCompleted.
            EventHandler<ProductListArgs> handler = GetProductListBySellerCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        var parsed = ParsingProductList(xDoc);
                        parsed.Products = ConvertRankingProductList(parsed.Products);
                        args.Result = parsed;
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Also bought read method
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetAlsoBoughtModel(int requestID, XDocument xDoc)
        {
            // Also-bought products use the plain product-list parser without the ranking
            // conversion.
            EventHandler<ProductListArgs> handler = GetAlsoBoughtCompleted;
            if (handler != null)
            {
                var args = new ProductListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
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
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// comment list data model
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetCommentListModel(int requestID, XDocument xDoc)
        {
            // Comments are parsed by ParsingCommentList into CommentListArgs under the usual
            // result-code gate.
            EventHandler<CommentListArgs> handler = GetCommentListCompleted;
            if (handler != null)
            {
                var args = new CommentListArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingCommentList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// member profile get model method
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetMemberProfileModel(int requestID, XDocument xDoc)
        {
            // Member profile replies are raised through the event named
            // GetMemberProfileArgsCompleted with the result of ParsingMemberProfile.
            EventHandler<MemberProfileArgs> handler = GetMemberProfileArgsCompleted;
            if (handler != null)
            {
                MemberProfileArgs args = new MemberProfileArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingMemberProfile(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Product Detail data MVVM
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetProductDetailModel(int requestID, XDocument xDoc)
        {
            // Product detail handles a server error itself instead of passing it to subscribers,
            // unlike every other getter in this file.
            EventHandler<ProductArgs> handler = GetProductCompleted;
            if (handler != null)
            {
                var args = new ProductArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    // On a non-"0" code, the code and message are logged, a network-error popup
                    // showing the code is opened, the manager navigates home and the method
                    // returns. GetProductCompleted is never raised for a server error, and this
                    // only happens when a subscriber exists, because it sits inside the handler
                    // check.
                    AStoreLogger.Error(string.Format("[AStoreModelFactory] GetProductDetailModel resultCode : {0}, resultMsg : {1}", errorInfo.ErrorCode, errorInfo.Error));
                    AStoreStatic.AStoreManagerRef.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(errorInfo.ErrorCode), null);
                    AStoreStatic.AStoreManagerRef.NavigateHome();
                    return;
                }
                else
                {
                    try
                    {
                        // The detail response is read with the product-list parser, and its first
                        // product is taken as the detail model.
                        var parsed = ParsingProductList(xDoc);
                        // When the parser returns null or has no Products, nothing is assigned and
                        // no Error is set, so subscribers receive args with neither Result nor
                        // Error.
                        if (parsed != null && parsed.Products != null)
                        {
                            // First() throws on an empty sequence; that exception reaches the
                            // catch below and becomes args.Error.
                            Product model = parsed.Products.First();
                            if (model != null)
                            {
                                // ContentType is derived from PlayType only when the server left
                                // it as an empty string; any other ContentType is kept unchanged.
                                if (model.ContentType == string.Empty)
                                {
                                    string contentType = model.PlayType;
                                    // English names match in any letter case through ToLower, and
                                    // the Korean spellings are matched as written. For example,
                                    // PlayType "Widget" lowers to "widget" and yields "2", and
                                    // "JAVA" yields "3". A null PlayType throws here and is
                                    // reported through args.Error.
                                    switch (contentType.ToLower())
                                    {
                                        case "application":
                                        case "애플리케이션":
                                        case "어플리케이션":
                                            model.ContentType = "1";
                                            break;
                                        case "widget":
                                        case "위젯":
                                            model.ContentType = "2";
                                            break;
                                        case "java":
                                        case "자바":
                                            model.ContentType = "3";
                                            break;
                                        // Any unrecognised PlayType falls back to "1", the same
                                        // code given to application.
                                        default:
                                            model.ContentType = "1";
                                            break;
                                    }
                                }
                                args.Result = model;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Product Description data MVVM
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetProductDescriptionModel(int requestID, XDocument xDoc)
        {
            // Description text is read through ParsingSingleStringValue and published via
            // GetProductDescriptioniCompleted. It uses the same args type as
            // GetSingleStringValueModel but a separate event.
            EventHandler<SingleStringValueArgs> handler = GetProductDescriptioniCompleted;
            if (handler != null)
            {
                var args = new SingleStringValueArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingSingleStringValue(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// ScreenShot data MVVM
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetScreenShotModel(int requestID, XDocument xDoc)
        {
            // Screenshot data is parsed by ParsingScreenShot into ScreenShotArgs under the usual
            // result-code gate.
            EventHandler<ScreenShotArgs> handler = this.GetScreenShotCompleted;
            if (handler != null)
            {
                var args = new ScreenShotArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingScreenShot(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Product event read method
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetProductEventModel(int requestID, XDocument xDoc)
        {
            // Product event data is parsed by ParsingProductEvent into ProductEventArgs under the
            // usual result-code gate.
            EventHandler<ProductEventArgs> handler = GetProductEventCompleted;
            if (handler != null)
            {
                var args = new ProductEventArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductEvent(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Purchase Product
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetPurchaseProductModel(int requestID, XDocument xDoc)
        {
            // Purchase detail for a single product, taken from the purchase-detail parser.
            EventHandler<PurchaseProductArgs> handler = GetPurchaseProductCompleted;
            if (handler != null)
            {
                var args = new PurchaseProductArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Only the first purchase product of the parsed detail is published; an
                        // empty PurchaseProducts makes First() throw, which the catch turns into
                        // Error.
                        args.Result = ParsingPurchaseProductDetail(xDoc).PurchaseProducts.First();
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Q&A Detail
        /// </summary>
        /// <param name="requestID">request id</param>
        /// <param name="xDoc">xml Document</param>
        public void GetQnaDetailModel(int requestID, XDocument xDoc)
        {
            // Q&A detail is parsed by ParsingQnADetail into QnADetailArgs under the usual
            // result-code gate.
            EventHandler<QnADetailArgs> handler = GetQnADetailCompleted;
            if (handler != null)
            {
                var args = new QnADetailArgs();
                args.RequestID = requestID;

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingQnADetail(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                handler.Invoke(this, args);
            }
        }


        /// <summary>
        /// SimpleResult Model For Import File cmd21
        /// </summary>
        /// <param name="xDoc">xml Document</param>
        public void GetSimpleResultModel(XDocument xDoc)
        {
            // Takes no request id and parses nothing beyond the result code. Error and ErrorCode
            // are copied on every call, success included, so subscribers must check for "0"
            // themselves.
            EventHandler<DataRequestResultArgs> handler = this.GetSimpleRequestResultComplete;
            if (handler != null)
            {
                var args = new DataRequestResultArgs();

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                args.Error = errorInfo.Error;
                args.ErrorCode = errorInfo.ErrorCode;

                handler.Invoke(this, args);
            }
        }

        /// <summary>
        /// Single String Value SubKey Value Data
        /// </summary>
        /// <param name="xDoc">xml Document</param>
        public void GetSingleStringValueModel(XDocument xDoc)
        {
            // Like the description getter, but RequestID is never assigned here, so subscribers of
            // GetSingleStringValueCompleted cannot match replies to requests by id.
            EventHandler<SingleStringValueArgs> handler = GetSingleStringValueCompleted;
            if (handler != null)
            {
                var args = new SingleStringValueArgs();

                ResultDataVerification errorInfo = ParsingResultCode(xDoc);
                if (errorInfo.ErrorCode != "0")
                {
                    args.Error = errorInfo.Error;
                    args.ErrorCode = errorInfo.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingSingleStringValue(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                handler.Invoke(this, args);
            }
        }

        #endregion

        #region - XDocument Parsing Session

        /// <summary>
        /// StoreCommon Model
        /// </summary>
        /// <param name="doc">XDocument</param>
        /// <returns>StoreCommon Model</returns>
        private StoreCommon ParsingStoreCommon(XDocument doc)
        {
            // Values are written onto the object obtained from CommonResource.StoreCommon, and
            // that same object is returned. Fields not touched below, such as icon values whose
            // group is absent, keep whatever they held before.
            StoreCommon model = CommonResource.StoreCommon;

            // dataResource carries the shop data and iconResource the icon groups; the remaining
            // flags further down are read directly from the root element.
            XElement data = doc.Root.Element("dataResource");
            XElement icon = doc.Root.Element("iconResource");

            model.Currency = AStoreXmlUtil.GetElementValue(data, "currency");
            model.CurrencyUnitPrecedes = AStoreXmlUtil.GetElementValue(data, "currencyUnitPrecedes");
            model.ShopID = AStoreXmlUtil.GetElementValue(data, "shopId");

            // Purchase methods and the license URL are read only when the current GALSAREN is "460".
            // For any other GALSAREN they are cleared to null and an empty string, so callers have to
            // handle a null PurchaseMethods.
            if(AStoreStatic.CurrentGALSAREN.Equals("460"))
            {
                model.PurchaseMethods = ParsingPurchaseMethodList(data.Element("purchaseMethodList"));
                model.LicenseUrl = AStoreXmlUtil.GetElementValue(data, "licenseUrl");
            }
            else
            {
                model.PurchaseMethods = null;
                model.LicenseUrl = string.Empty;
            }

            model.disclaimerVersion = AStoreXmlUtil.GetElementValue(data, "disclaimerVersion", "0.0.0.0");

            // Each icon group is optional. When its element is missing, the block is skipped
            // rather than clearing the related fields.
            XElement medal = icon.Element("sellerMedalIcon");
            if (medal != null)
            {
                model.SellerMedalIconGold = AStoreXmlUtil.GetElementValue(medal, "gold");
                model.SellerMedalIconSilver = AStoreXmlUtil.GetElementValue(medal, "silver");
                model.SellerMedalIconBronze = AStoreXmlUtil.GetElementValue(medal, "bronze");
                model.SellerMedalIconPartner = AStoreXmlUtil.GetElementValue(medal, "partner");
            }

            XElement coupon = icon.Element("couponIcon");
            if (coupon != null)
            {
                model.CouponIconNew = AStoreXmlUtil.GetElementValue(coupon, "new");
            }

            XElement qna = icon.Element("qnaIcon");
            if (qna != null)
            {
                model.QnaIconNew = AStoreXmlUtil.GetElementValue(qna, "new");
            }

            XElement osCerti = icon.Element("osCertificationIcon");
            if (osCerti != null)
            {
                model.OsIcon = AStoreXmlUtil.GetElementValue(osCerti, "osIcon");
            }

            // A freeLoc of exactly "0" sets IsFreeFirst to true; every other value sets it to
            // false.
            string IsFreeFirstLoc = AStoreXmlUtil.GetElementValue(doc.Root, "freeLoc");
            if (IsFreeFirstLoc == "0") 
            {
                model.IsFreeFirst = true;
            }
            else
            {
                model.IsFreeFirst = false;
            }

            var ageLimit = AStoreXmlUtil.GetElementValue(doc.Root, "ageLimit");
            // int.TryParse writes 0 to its out argument on failure, so the default of 18 has to be
            // restored afterwards. An ageLimit of "21" gives 21, while a non-numeric value such as
            // "abc" gives 18.
            int ageLimitInt = 18;
            if (!int.TryParse(ageLimit, out ageLimitInt))
                ageLimitInt = 18;
            model.AgeLimit = ageLimitInt;

            string bIsSNS = string.Empty;

            // A non-empty SNSType in the application settings takes the place of the server's
            // IsSNS value.
            if (string.IsNullOrEmpty(Settings.Default.SNSType))
            {
                bIsSNS = AStoreXmlUtil.GetElementValue(doc.Root, "IsSNS");
            }
            else
            {
                bIsSNS = Settings.Default.SNSType;
            }            
            int bFlagIsSNS = 0;
            // A value that fails to parse leaves bFlagIsSNS at 0 and turns every service off. The
            // number is a bit mask in which 4 enables Twitter, 2 Facebook and 1 YouTube, so "6"
            // enables Twitter and Facebook but not YouTube, and "7" enables all three.
            int.TryParse(bIsSNS, out bFlagIsSNS);
            model.IsServiceTwitter = ((bFlagIsSNS & 4) > 0);
            model.IsServiceFaceBook = ((bFlagIsSNS & 2) > 0);
            model.IsServiceYouTube = ((bFlagIsSNS & 1) > 0);


            // pgType is read with "0" passed as the default value to GetElementValue.
            model.PGType = AStoreXmlUtil.GetElementValue(doc.Root, "pgType", "0");

            string Exist = string.Empty;
            // IsNotificationExist on the manager is reset before existNotification is read, so
            // each parse overwrites the previous state and only an exact "1" turns it on. This is
            // a side effect outside the returned model.
            AStoreStatic.AStoreManagerRef.IsNotificationExist = false;

            Exist = AStoreXmlUtil.GetElementValue(doc.Root, "existNotification");

            if (Exist == "1")
            {
                AStoreStatic.AStoreManagerRef.IsNotificationExist = true;
            }

            return model;
        }

        #endregion
    }
}
