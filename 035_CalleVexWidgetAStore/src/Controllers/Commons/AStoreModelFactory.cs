/*
 * Turns XML responses into typed result objects and hands them to listeners by raising one
 * completion event per kind of request. Each public Get...Model method takes a request ID and an
 * XDocument and returns at once when its event has no subscribers. Otherwise it checks the
 * document's result code with ParsingResultCode. On a non-"0" code it copies the server's error
 * into the args; on "0" it runs the matching Parsing... helper and turns any exception into an
 * error message. It then raises the event with the factory as sender. Dispose detaches every
 * subscriber from each event declared here, so later calls do nothing.
 */
using System;
using System.Xml.Linq;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers.Utils;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public sealed partial class AStoreModelFactory
    {
        #region Event
        /// <summary>
        /// Subscribers get the RequestID passed to the Get...Model call back in the args, which
        /// lets them match a completion to the request that caused it. For example,
        /// GetContinentListModel raises this event and no other.
        /// </summary>
        public event EventHandler<ContinentListArgs> GetContinentListCompleted;
        public event EventHandler<StringResourceArgs> GetStringResourceCompleted;
        public event EventHandler<StoreCommonArgs> GetStoreCommonCompleted;
        public event EventHandler<CategoryListArgs> GetCategoryListCompleted;
        /// <summary>
        /// Many of these events share ProductListArgs, so the args type alone does not tell a
        /// handler which list arrived. Only the event it subscribed to identifies the list.
        /// </summary>
        public event EventHandler<ProductListArgs> GetWishListCompleted;
        public event EventHandler<ProductListArgs> GetWishListPanelCompleted;
        public event EventHandler<MainTopProductArgs> GetMainTopProductCompleted;
        public event EventHandler<BannerListArgs> GetBannerListCompleted;
        public event EventHandler<ProductListArgs> GetMainNewProductListCompleted;
        public event EventHandler<ProductListArgs> GetMainHotProductListCompleted;
        public event EventHandler<ProductListArgs> GetProductListCompleted;
        public event EventHandler<ProductListArgs> GetSubProductListCompleted;
        public event EventHandler<ProductListArgs> GetProductTop5ListCompleted;
        public event EventHandler<ProductListArgs> GetSubProductTop5ListCompleted;
        public event EventHandler<ProductListArgs> GetNewSeeAllListCompleted;
        public event EventHandler<ProductListArgs> GetHotSeeAllListCompleted;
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
        public event EventHandler<MemberProfileArgs> GetMemberProfileArgsCompleted;
        public event EventHandler<DeviceListArgs> GetDeviceListCompleted;
        public event EventHandler<SingleStringValueArgs> GetSingleStringValueCompleted;
        public event EventHandler<DataRequestResultArgs> GetSimpleRequestResultComplete;
        public event EventHandler<ScreenShotArgs> GetScreenShotCompleted;
        public event EventHandler<CommentListArgs> GetCommentListCompleted;
        public event EventHandler<SingleStringValueArgs> GetProductDescriptioniCompleted;
        public event EventHandler<ProductEventArgs> GetProductEventCompleted;
        #endregion

        #region Constructor
        /// <summary>
        /// Only writes a log entry. Every event starts with no subscribers, so Get...Model calls do
        /// nothing until a caller attaches handlers.
        /// </summary>
        public AStoreModelFactory()
        {
            AStoreLogger.Information("AStoreModelFactory is created.");
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Runs when the garbage collector reclaims the instance and only logs. It leaves the event
        /// subscriptions as they are.
        /// </summary>
        ~AStoreModelFactory()
        {
            AStoreLogger.Information("AStoreModelFactory is destroyed.");
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Each event goes through the same steps: take a snapshot of its subscribers, then remove
        /// them one by one until the field is null. Afterwards the handler null check in every
        /// Get...Model method fails, so no XML is parsed and no event is raised. A second call
        /// finds every event null and does nothing. A new event added to the class has to get its
        /// own block here, or its subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribe all events
            if (GetContinentListCompleted != null)
            {
                // GetInvocationList returns a new array, so removing handlers from the event
                // inside the loop does not disturb the loop. A handler subscribed twice shows up
                // twice in the array, so it is removed twice and none of its copies remain.
                foreach (var Delegate in GetContinentListCompleted.GetInvocationList())
                {
                    // The cast is needed because GetInvocationList yields plain Delegate values,
                    // while -= on the event expects its exact EventHandler<T> type.
                    var handler = (EventHandler<ContinentListArgs>)Delegate;
                    GetContinentListCompleted -= handler;
                }
            }
            if (GetProductCompleted != null)
            {
                foreach (var Delegate in GetProductCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductArgs>)Delegate;
                    GetProductCompleted -= handler;
                }
            }
            if (GetProductListCompleted != null)
            {
                foreach (var Delegate in GetProductListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetProductListCompleted -= handler;
                }
            }
            if (GetSubProductListCompleted != null)
            {
                foreach (var Delegate in GetSubProductListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetSubProductListCompleted -= handler;
                }
            }
            if (GetProductTop5ListCompleted != null)
            {
                foreach (var Delegate in GetProductTop5ListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetProductTop5ListCompleted -= handler;
                }
            }
            if (GetSubProductTop5ListCompleted != null)
            {
                foreach (var Delegate in GetSubProductTop5ListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetSubProductTop5ListCompleted -= handler;
                }
            }
            if (GetNewSeeAllListCompleted != null)
            {
                foreach (var Delegate in GetNewSeeAllListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetNewSeeAllListCompleted -= handler;
                }
            }
            if (GetHotSeeAllListCompleted != null)
            {
                foreach (var Delegate in GetHotSeeAllListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetHotSeeAllListCompleted -= handler;
                }
            }
            if (GetSearchResultListCompleted != null)
            {
                foreach (var Delegate in GetSearchResultListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetSearchResultListCompleted -= handler;
                }
            }
            if (GetSearchResultCategoryListCompleted != null)
            {
                foreach (var Delegate in GetSearchResultCategoryListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<CategoryListArgs>)Delegate;
                    GetSearchResultCategoryListCompleted -= handler;
                }
            }
            if (GetCategoryListCompleted != null)
            {
                foreach (var Delegate in GetCategoryListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<CategoryListArgs>)Delegate;
                    GetCategoryListCompleted -= handler;
                }
            }
            if (GetDeviceListCompleted != null)
            {
                foreach (var Delegate in GetDeviceListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<DeviceListArgs>)Delegate;
                    GetDeviceListCompleted -= handler;
                }
            }
            if (GetSingleStringValueCompleted != null)
            {
                foreach (var Delegate in GetSingleStringValueCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<SingleStringValueArgs>)Delegate;
                    GetSingleStringValueCompleted -= handler;
                }
            }
            if (GetSimpleRequestResultComplete != null)
            {
                foreach (var Delegate in GetSimpleRequestResultComplete.GetInvocationList())
                {
                    var handler = (EventHandler<DataRequestResultArgs>)Delegate;
                    GetSimpleRequestResultComplete -= handler;
                }
            }
            if (GetBannerListCompleted != null)
            {
                foreach (var Delegate in GetBannerListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<BannerListArgs>)Delegate;
                    GetBannerListCompleted -= handler;
                }
            }
            if (GetMemberProfileArgsCompleted != null)
            {
                foreach (var Delegate in GetMemberProfileArgsCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<MemberProfileArgs>)Delegate;
                    GetMemberProfileArgsCompleted -= handler;
                }
            }
            if (GetPurchaseProductListCompleted != null)
            {
                foreach (var Delegate in GetPurchaseProductListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<PurchaseProductListArgs>)Delegate;
                    GetPurchaseProductListCompleted -= handler;
                }
            }
            if (GetCouponListCompleted != null)
            {
                foreach (var Delegate in GetCouponListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<CouponListArgs>)Delegate;
                    GetCouponListCompleted -= handler;
                }
            }
            if (GetEligibleCouponProductListCompleted != null)
            {
                foreach (var Delegate in GetEligibleCouponProductListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<EligibleCouponProductListArgs>)Delegate;
                    GetEligibleCouponProductListCompleted -= handler;
                }
            }
            if (GetQuestionListCompleted != null)
            {
                foreach (var Delegate in GetQuestionListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<QuestionListArgs>)Delegate;
                    GetQuestionListCompleted -= handler;
                }
            }
            if (GetQnADetailCompleted != null)
            {
                foreach (var Delegate in GetQnADetailCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<QnADetailArgs>)Delegate;
                    GetQnADetailCompleted -= handler;
                }
            }
            if (GetScreenShotCompleted != null)
            {
                foreach (var Delegate in GetScreenShotCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ScreenShotArgs>)Delegate;
                    GetScreenShotCompleted -= handler;
                }
            }
            if (GetCommentListCompleted != null)
            {
                foreach (var Delegate in GetCommentListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<CommentListArgs>)Delegate;
                    GetCommentListCompleted -= handler;
                }
            }
            if (GetProductDescriptioniCompleted != null)
            {
                foreach (var Delegate in GetProductDescriptioniCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<SingleStringValueArgs>)Delegate;
                    GetProductDescriptioniCompleted -= handler;
                }
            }
            if (GetAlsoBoughtCompleted != null)
            {
                foreach (var Delegate in GetAlsoBoughtCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetAlsoBoughtCompleted -= handler;
                }
            }
            if (GetProductEventCompleted != null)
            {
                foreach (var Delegate in GetProductEventCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductEventArgs>)Delegate;
                    GetProductEventCompleted -= handler;
                }
            }
            if (GetMainTopProductCompleted != null)
            {
                foreach (var Delegate in GetMainTopProductCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<MainTopProductArgs>)Delegate;
                    GetMainTopProductCompleted -= handler;
                }
            }
            if (GetMainNewProductListCompleted != null)
            {
                foreach (var Delegate in GetMainNewProductListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetMainNewProductListCompleted -= handler;
                }
            }
            if (GetMainHotProductListCompleted != null)
            {
                foreach (var Delegate in GetMainHotProductListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetMainHotProductListCompleted -= handler;
                }
            }
            if (GetPurchaseProductCompleted != null)
            {
                foreach (var Delegate in GetPurchaseProductCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<PurchaseProductArgs>)Delegate;
                    GetPurchaseProductCompleted -= handler;
                }
            }
            if (GetStringResourceCompleted != null)
            {
                foreach (var Delegate in GetStringResourceCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<StringResourceArgs>)Delegate;
                    GetStringResourceCompleted -= handler;
                }
            }
            if (GetStoreCommonCompleted != null)
            {
                foreach (var Delegate in GetStoreCommonCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<StoreCommonArgs>)Delegate;
                    GetStoreCommonCompleted -= handler;
                }
            }
            if (GetWishListCompleted != null)
            {
                foreach (var Delegate in GetWishListCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetWishListCompleted -= handler;
                }
            }
            if (GetWishListPanelCompleted != null)
            {
                foreach (var Delegate in GetWishListPanelCompleted.GetInvocationList())
                {
                    var handler = (EventHandler<ProductListArgs>)Delegate;
                    GetWishListPanelCompleted -= handler;
                }
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Builds a DeviceListArgs from the response and raises GetDeviceListCompleted. The request
        /// ID is copied into the args before anything is checked, so even failed results can be
        /// matched to their request.
        /// </summary>
        public void GetDeviceListModel(int requestID, XDocument xDoc)
        {
            // Copying the event to a local means that a handler removed after the null check, for
            // instance by Dispose on another thread, cannot turn the later invocation into a null
            // call.
            var handler = GetDeviceListCompleted;
            // With no subscribers the document is never read. Parsing errors in that case go
            // unnoticed, and no work is spent on unwanted results.
            if (handler != null)
            {
                var args = new DeviceListArgs();
                args.RequestID = requestID;

                // The comparison is an exact string match, so only "0" counts as success. With "0"
                // the payload is parsed; with "5", or with a null code, args.Error and
                // args.ErrorCode take the server's values and Result keeps its default.
                ResultDataVerification resultCode = ParsingResultCode(xDoc);
                if (resultCode.ErrorCode != "0")
                {
                    args.Error = resultCode.Error;
                    args.ErrorCode = resultCode.ErrorCode;
                }
                else
                {
                    // ParsingDeviceList runs only after a success code. An exception from it
                    // becomes args.Error (the exception message), while ErrorCode is not assigned
                    // on this path. A subscriber can therefore tell a server-reported failure
                    // (both fields copied) from a payload that could not be read (only Error set
                    // here).
                    try
                    {
                        args.Result = ParsingDeviceList(xDoc);
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }

                // The event is raised in all three outcomes: success, server error and parse
                // failure. It runs synchronously on the caller's thread. Because this call is
                // outside the try block, an exception thrown by a handler goes back to whoever
                // called GetDeviceListModel.
                handler(this, args);
            }
        }

        /// <summary>
        /// Same steps as GetDeviceListModel, but the result comes from ParsingContinentList and is
        /// delivered through GetContinentListCompleted. Keeping the order (copy handler, check
        /// code, parse, raise) means subscribers see the same error rules for every kind of
        /// request.
        /// </summary>
        public void GetContinentListModel(int requestID, XDocument xDoc)
        {
            var handler = GetContinentListCompleted;
            if (handler != null)
            {
                var args = new ContinentListArgs();
                args.RequestID = requestID;

                // A non-"0" code stops parsing completely, so a response that reports failure
                // never reaches ParsingContinentList, even if it contains data.
                ResultDataVerification resultCode = ParsingResultCode(xDoc);
                if (resultCode.ErrorCode != "0")
                {
                    args.Error = resultCode.Error;
                    args.ErrorCode = resultCode.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingContinentList(xDoc);
                    }
                    catch (Exception e)
                    {
                        // Only the message text is kept. The exception type and stack trace are
                        // lost, so a handler cannot tell which part of the continent data failed
                        // to parse.
                        args.Error = e.Message;
                    }
                }

                handler(this, args);
            }
        }

        /// <summary>
        /// Follows the same check-parse-raise order with ParsingCategoryList and raises
        /// GetCategoryListCompleted. GetSearchResultCategoryListCompleted also carries
        /// CategoryListArgs, but this method never raises it.
        /// </summary>
        public void GetCategoryListModel(int requestID, XDocument xDoc)
        {
            var handler = GetCategoryListCompleted;
            if (handler != null)
            {
                var args = new CategoryListArgs();
                args.RequestID = requestID;

                ResultDataVerification resultCode = ParsingResultCode(xDoc);
                // The server's Error and ErrorCode are copied as given. Whatever ParsingResultCode
                // returned for a document without a usable code is passed straight to the
                // subscriber.
                if (resultCode.ErrorCode != "0")
                {
                    args.Error = resultCode.Error;
                    args.ErrorCode = resultCode.ErrorCode;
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

                // The handler receives args whose Result is filled only when the code was "0" and
                // ParsingCategoryList finished without throwing.
                handler(this, args);
            }
        }

        /// <summary>
        /// Reads two product lists from the same response instead of a single Result. Both lists
        /// are parsed by ParsingMainTopProductList, with the element name passed as the second
        /// argument.
        /// </summary>
        public void GetMainTopProductModel(int requestID, XDocument xDoc)
        {
            var handler = GetMainTopProductCompleted;
            if (handler != null)
            {
                var args = new MainTopProductArgs();
                args.RequestID = requestID;

                // A single result-code check covers both lists, so one failing code leaves both
                // lists unset.
                ResultDataVerification resultCode = ParsingResultCode(xDoc);
                if (resultCode.ErrorCode != "0")
                {
                    args.Error = resultCode.Error;
                    args.ErrorCode = resultCode.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The two parses run one after the other inside one try block. If the paid
                        // list throws, the free list is never parsed, and both lists stay unset
                        // with Error holding the message. If only the free list throws,
                        // TopPaidList is already filled while Error is also set. Handlers should
                        // check Error before using either list.
                        args.TopPaidList = ParsingMainTopProductList(xDoc, "topPaidList");
                        args.TopFreeList = ParsingMainTopProductList(xDoc, "topFreeList");
                    }
                    catch (Exception e)
                    {
                        args.Error = e.Message;
                    }
                }
                // Raised after either branch, just like the single-result methods, so subscribers
                // always get exactly one notification for each call that found a handler.
                handler(this, args);
            }
        }
        #endregion
    }
}
