/*
 * Turns server XML replies into typed event-argument objects and delivers each one through its own
 * completion event on this partial factory class. Each public getter reads its event's delegate
 * into a local and does nothing unless some handler is attached. When a handler is attached, most
 * getters first run ParsingResultCode on the reply. A result code other than "0" passes the
 * server's Error and ErrorCode straight through. A "0" code leads to the matching private parser,
 * and any exception that parser throws becomes the Error message. RequestID, where the getter
 * takes one, is echoed back so that subscribers can pair the reply with its request.
 * ParsingStoreCommon, defined at the end, writes store settings and icon URLs onto the object held
 * by CommonResource.StoreCommon.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public sealed partial class AStoreModelFactory
    {
        // 스트링 리소스 파싱
        public void GetStringResourceModel(int requestID, XDocument xDoc)
        {
            // Reading the event into a local once gives the null check and the later call the same
            // delegate list. When nothing is subscribed, the method returns without parsing the
            // document at all, so an unheard reply costs no work and raises no errors.
            EventHandler<StringResourceArgs> handler = GetStringResourceCompleted;
            if (handler != null)
            {
                // RequestID is copied from the caller unchanged and is set before any parsing. It
                // is therefore present on both the success path and the error path.
                StringResourceArgs args = new StringResourceArgs() { RequestID = requestID, };
                try
                {
                    // String resources are parsed straight away with no result-code check. A reply
                    // carrying a server error still reaches ParsingStringResource, and if it has
                    // the wrong shape it surfaces only as an exception message.
                    args.Result = ParsingStringResource(xDoc);
                }
                catch (Exception exception)
                {
                    // Only the message text is kept; the exception type and stack trace are
                    // dropped. Result keeps whatever value the args object was created with.
                    args.Error = exception.Message;
                }

                // The event is raised on success and on failure alike, so a subscriber must look
                // at Error before using Result.
                handler(this, args);
            }
        }

        // StoreCommon 파싱
        public void GetStoreCommonModel(int requestID, XDocument xDoc)
        {
            EventHandler<StoreCommonArgs> handler = GetStoreCommonCompleted;
            if (handler != null)
            {
                StoreCommonArgs args = new StoreCommonArgs() { RequestID = requestID, };
                // ParsingResultCode runs before and outside the try block. An exception it throws
                // leaves this method, and no event is raised for that request.
                var resultCodeModel = ParsingResultCode(xDoc);
                // The code is compared as a string, and only exactly "0" counts as success. A
                // reply with "0" goes on to ParsingStoreCommon. Any other text, such as "-1",
                // copies the server's Error and ErrorCode and skips parsing. A null ErrorCode also
                // differs from "0" and takes the error branch.
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The parse writes into the object held by CommonResource.StoreCommon, so
                        // a successful reply has already changed those fields before any
                        // subscriber runs.
                        args.Result = ParsingStoreCommon(xDoc);
                    }
                    catch (Exception exception)
                    {
                        // On a parse failure ErrorCode is not written. A subscriber sees the
                        // failure through Error, while ErrorCode keeps the value the args object
                        // started with rather than a non-"0" code.
                        args.Error = exception.Message;
                    }
                }

                // Unlike the other methods, this one raises the event through the event GetStoreCommonCompleted, not
                // the local copy. If the last subscriber is removed after the null check, this
                // call can see null.
                GetStoreCommonCompleted(this, args);
            }
        }

        // Product 리스트 단순응답 케이스 파싱
        public void GetSimpleResultModel(XDocument xDoc)
        {
            // This getter takes no request ID and sets none, so its replies carry only the
            // outcome.
            EventHandler<DataRequestResultArgs> handler = GetSimpleRequestResultComplete;
            if (handler != null)
            {
                // result code만으로 성공/실패 판단이 가능한 케이스임
                DataRequestResultArgs args = new DataRequestResultArgs();
                // There is no body to parse and no try block here. An exception from
                // ParsingResultCode propagates to the caller, and the event is not raised.
                var resultCodeModel = ParsingResultCode(xDoc);

                // Error and ErrorCode are copied on every reply, success included. A subscriber
                // tells success from failure by checking ErrorCode against "0", the same test the
                // other getters apply.
                args.Error = resultCodeModel.Error;
                args.ErrorCode = resultCodeModel.ErrorCode;
                handler(this, args);
            }
        }

        // SingleStringValue 단순응답 케이스 파싱
        public void GetSingleStringValueModel(XDocument xDoc)
        {
            EventHandler<SingleStringValueArgs> handler = GetSingleStringValueCompleted;
            if (handler != null)
            {
                // No RequestID is set here, so subscribers to GetSingleStringValueCompleted cannot match this reply to a
                // request by its ID.
                SingleStringValueArgs args = new SingleStringValueArgs();
                var resultCodeModel = ParsingResultCode(xDoc);
                // This uses the same "0"-only success test as the other getters. On any other code
                // the single value is not parsed and Result stays unset.
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // ParsingSingleStringValue reads one string value out of the reply, and
                        // the same parser also serves the product description getter further down.
                        args.Result = ParsingSingleStringValue(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // Wish List 파싱
        public void GetWishListModel(int requestID, XDocument xDoc)
        {
            // Wish list replies share ParsingProductList with the other product-list getters. Only
            // the event that is raised tells subscribers which list the reply belongs to.
            EventHandler<ProductListArgs> handler = GetWishListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }
        /// <summary>
        /// Parses exactly like GetWishListModel but raises GetWishListPanelCompleted, so a
        /// subscriber of one wish-list event does not receive replies delivered through the other.
        /// </summary>
        public void GetWishListPanelModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetWishListPanelCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // BannerList 파싱
        public void GetBannerListModel(int requestID, XDocument xDoc)
        {
            EventHandler<BannerListArgs> handler = GetBannerListCompleted;
            if (handler != null)
            {
                BannerListArgs args = new BannerListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Banners have their own parser and BannerListArgs. The result-code gate
                        // and the message-only error handling match the product-list getters.
                        args.Result = ParsingBannerList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // MainNewProduct 파싱
        public void GetMainNewProductModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetMainNewProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The main new-product list goes through the shared ParsingProductList. It
                        // differs from its neighbours only in raising
                        // GetMainNewProductListCompleted.
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // MainHotProductList 파싱
        public void GetMainHotProductListModel(int requestID, XDocument xDoc)
        {
            // The main hot list, the main new list and their see-all variants all reuse
            // ParsingProductList. Changing that parser changes every one of them at once.
            EventHandler<ProductListArgs> handler = GetMainHotProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // Hot See All List 파싱
        public void GetHotSeeAllListModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetHotSeeAllListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The see-all lists differ from the main-page lists only in the event
                        // raised. Both the item count and the ordering come from the reply, not
                        // from this code.
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // New See All List 파싱
        public void GetNewSeeAllListModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetNewSeeAllListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // 상품 top5 리스트 파싱
        public void GetProductTop5ListModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetProductTop5ListCompleted;
            if (handler != null)
            {
                // From here the local is named resultCodeVerification instead of resultCodeModel.
                // The object and the way it is used are the same.
                ProductListArgs args = new ProductListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Nothing here caps the list at five items. The top-5 and full-list
                        // getters differ only in the event they raise, so the number of products
                        // is whatever the reply contains.
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 전체상품 리스트 파싱
        public void GetProductListModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 애플리케이션/위젯/Java 애플리케이션 top5 리스트 파싱
        public void GetSubProductTop5ListModel(int requestID, XDocument xDoc)
        {
            // The sub-product top-5 list and full list follow the same pattern with their own
            // events. No content kind is filtered here, so the reply decides which products
            // appear.
            EventHandler<ProductListArgs> handler = GetSubProductTop5ListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 애플리케이션/위젯/Java 애플리케이션 전체보기 상품 리스트 파싱
        public void GetSubProductListModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetSubProductListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 검색 상품 리스트 파싱
        public void GetSearchResultListModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetSearchResultListCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Search results are parsed as a plain product list. The category
                        // breakdown for a search arrives as a separate reply through
                        // GetSearchResultCategoryListModel.
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // 검색 상품 카테고리 리스트 파싱
        public void GetSearchResultCategoryListModel(int requestID, XDocument xDoc)
        {
            EventHandler<CategoryListArgs> handler = GetSearchResultCategoryListCompleted;
            if (handler != null)
            {
                CategoryListArgs args = new CategoryListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Category lists use ParsingSearchResultCategoryList and CategoryListArgs.
                        // The "0" gate and the message-only error handling are the same as for
                        // products.
                        args.Result = ParsingSearchResultCategoryList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // 구매 상품 리스트 파싱
        public void GetPurchaseProductListModel(int requestID, XDocument xDoc)
        {
            EventHandler<PurchaseProductListArgs> handler = GetPurchaseProductListCompleted;
            if (handler != null)
            {
                PurchaseProductListArgs args = new PurchaseProductListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Purchased items use their own list parser and PurchaseProductListArgs
                        // rather than the plain product list.
                        args.Result = ParsingPurchaseProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // 상품상세
        public void GetProductDetailModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductArgs> handler = GetProductCompleted;
            if (handler != null)
            {
                ProductArgs args = new ProductArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The detail reply is read as a product list, and only its first entry is
                        // kept. An empty list makes First throw InvalidOperationException, which
                        // the catch turns into Error.
                        args.Result = ParsingProductList(xDoc).Products.First();
                        // A content type the parser already filled is kept as it is; only an empty
                        // string triggers the fallback below. A null ContentType would throw on
                        // Equals here and end up in Error.
                        if (args.Result.ContentType.Equals(string.Empty))
                        {
                            // The fallback reads root/product/playType. If product or playType is
                            // missing, Element returns null, the chained call throws, and the
                            // failure is reported through Error. The value is lower-cased, so
                            // "Widget" and "WIDGET" both match "widget". The Korean labels have no
                            // letter case and pass through unchanged.
                            switch ((xDoc.Root.Element("product").Element("playType").Value ?? string.Empty).ToLower())
                            {
                                // Application labels, in English and in two Korean spellings, all
                                // map to "1".
                                case "application":
                                case "애플리케이션":
                                case "어플리케이션":
                                    args.Result.ContentType = "1";
                                    break;
                                // Worked example: playType "Widget" becomes "widget" and sets
                                // ContentType to "2".
                                case "widget":
                                case "위젯":
                                    args.Result.ContentType = "2";
                                    break;
                                // Java labels, whether English or Korean, map to "3".
                                case "java":
                                case "자바":
                                    args.Result.ContentType = "3";
                                    break;
                                // Any other text falls back to "1", the same code as an
                                // application. That includes an empty playType element, whose
                                // Value is an empty string.
                                default:
                                    args.Result.ContentType = "1";
                                    break;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 구매상품 상세
        public void GetPurchaseProductModel(int requestID, XDocument xDoc)
        {
            EventHandler<PurchaseProductArgs> handler = GetPurchaseProductCompleted;
            if (handler != null)
            {
                PurchaseProductArgs args = new PurchaseProductArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Purchase detail has its own detail parser, and as with product detail
                        // only the first PurchaseProducts entry is kept. An empty list ends in
                        // Error through First.
                        args.Result = ParsingPurchaseProductDetail(xDoc).PurchaseProducts.First();
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // Question(QnA 목록) 파싱
        public void GetQuestionListModel(int requestID, XDocument xDoc)
        {
            EventHandler<QuestionListArgs> handler = GetQuestionListCompleted;
            if (handler != null)
            {
                QuestionListArgs args = new QuestionListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        // QnA lists and QnA details use separate parsers and argument types, and
                        // each sits behind the same "0" gate.
                        args.Result = ParsingQuestionList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // QnA 상세 조회
        public void GetQnaDetailModel(int requestID, XDocument xDoc)
        {
            EventHandler<QnADetailArgs> handler = GetQnADetailCompleted;
            if (handler != null)
            {
                QnADetailArgs args = new QnADetailArgs() { RequestID = requestID };

                var resultCodeVerification = ParsingResultCode(xDoc);

                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        args.Result = ParsingQnADetail(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // 보유쿠폰 목록 조회
        public void GetCouponListModel(int requestID, XDocument xDoc)
        {
            EventHandler<CouponListArgs> handler = GetCouponListCompleted;
            if (handler != null)
            {
                CouponListArgs args = new CouponListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Coupons are parsed into CouponListArgs. On a non-"0" code the coupon
                        // list is not parsed at all.
                        args.Result = ParsingCouponList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }
                handler(this, args);
            }
        }

        // 보유 쿠폰으로 구매가능한 상품 리스트 조회
        public void GetEligibleCouponProductListModel(int requestID, XDocument xDoc)
        {
            EventHandler<EligibleCouponProductListArgs> handler = GetEligibleCouponProductListCompleted;
            if (handler != null)
            {
                EligibleCouponProductListArgs args = new EligibleCouponProductListArgs() { RequestID = requestID };
                var resultCodeVerification = ParsingResultCode(xDoc);
                if (resultCodeVerification.ErrorCode != "0")
                {
                    args.Error = resultCodeVerification.Error;
                    args.ErrorCode = resultCodeVerification.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Result is created before the three parsers run. If a later parser
                        // throws, Result is already non-null, holds whatever the earlier steps
                        // filled, and is delivered alongside Error. A subscriber should check
                        // Error before trusting any member.
                        args.Result = new EligibleCouponList();
                        // All three parts come from the same reply document: the products, the
                        // coupon information, and a total count.
                        args.Result.ProductList = ParsingProductList(xDoc);
                        args.Result.CouponInfo = ParsingEligibleCoupon(xDoc);
                        // TotalCount comes from its own parser rather than from the size of
                        // ProductList. It is whatever the reply states, independent of how many
                        // products were parsed.
                        args.Result.TotalCount = ParsingTotalCount(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 함께 구매한 상품
        public void GetAlsoBoughtModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductListArgs> handler = GetAlsoBoughtCompleted;
            if (handler != null)
            {
                ProductListArgs args = new ProductListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Also-bought products reuse ParsingProductList and ProductListArgs. Only
                        // the GetAlsoBoughtCompleted event sets them apart.
                        args.Result = ParsingProductList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }
        // 상품 코멘트 파싱
        public void GetCommentListModel(int requestID, XDocument xDoc)
        {
            EventHandler<CommentListArgs> handler = GetCommentListCompleted;
            if (handler != null)
            {
                CommentListArgs args = new CommentListArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Product comments have their own parser and CommentListArgs, behind the
                        // same result-code gate.
                        args.Result = ParsingCommentList(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 회원 프로파일
        public void GetMemberProfileModel(int requestID, XDocument xDoc)
        {
            // The event raised here is named GetMemberProfileArgsCompleted, and subscribers must
            // attach to that exact name.
            EventHandler<MemberProfileArgs> handler = GetMemberProfileArgsCompleted;
            if (handler != null)
            {
                MemberProfileArgs args = new MemberProfileArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The member profile is parsed only after a "0" code. A parse failure
                        // leaves Result unset and reports the message.
                        args.Result = ParsingMemberProfile(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 상품설명 파싱
        public void GetProductDescriptionModel(int requestID, XDocument xDoc)
        {
            EventHandler<SingleStringValueArgs> handler = GetProductDescriptioniCompleted;
            if (handler != null)
            {
                SingleStringValueArgs args = new SingleStringValueArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // The product description uses the same single-value parser as
                        // GetSingleStringValueModel, but it raises GetProductDescriptioniCompleted and sets RequestID.
                        args.Result = ParsingSingleStringValue(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 스크린샷 파싱
        public void GetScreenShotModel(int requestID, XDocument xDoc)
        {
            EventHandler<ScreenShotArgs> handler = GetScreenShotCompleted;
            if (handler != null)
            {
                ScreenShotArgs args = new ScreenShotArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Screenshot data has its own parser and ScreenShotArgs. Failures end in
                        // Error, with Result left unset.
                        args.Result = ParsingScreenShot(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // 이벤트 페이지 데이터 파싱
        public void GetProductEventModel(int requestID, XDocument xDoc)
        {
            EventHandler<ProductEventArgs> handler = GetProductEventCompleted;
            if (handler != null)
            {
                ProductEventArgs args = new ProductEventArgs() { RequestID = requestID, };
                var resultCodeModel = ParsingResultCode(xDoc);
                if (resultCodeModel.ErrorCode != "0")
                {
                    args.Error = resultCodeModel.Error;
                    args.ErrorCode = resultCodeModel.ErrorCode;
                }
                else
                {
                    try
                    {
                        // Event page data is parsed by ParsingProductEvent into ProductEventArgs,
                        // behind the same result-code gate.
                        args.Result = ParsingProductEvent(xDoc);
                    }
                    catch (Exception exception)
                    {
                        args.Error = exception.Message;
                    }
                }

                handler(this, args);
            }
        }

        // StoreCommonModel 파싱 
        private StoreCommon ParsingStoreCommon(XDocument doc)
        {
            // The fields are written onto the object returned by CommonResource.StoreCommon, not
            // onto a new instance. Anything else holding that object sees each new value as soon
            // as its assignment runs.
            StoreCommon model = CommonResource.StoreCommon;

            // Both sections are required. Without dataResource, the currency read throws before
            // anything is written. Without iconResource, the data fields are already updated when
            // the first icon lookup throws, and GetStoreCommonModel reports that throw as Error.
            XElement dataResource = doc.Root.Element("dataResource");
            XElement iconResource = doc.Root.Element("iconResource");
            
            
            // The explicit string cast of an XElement yields null when the element is missing. An
            // absent currency therefore becomes an empty string instead of throwing.
            model.Currency = (string)dataResource.Element("currency") ?? string.Empty;
            // CurrencyUnitPrecedes is stored as the raw element text, not converted to any other
            // type.
            model.CurrencyUnitPrecedes = (string)dataResource.Element("currencyUnitPrecedes") ?? string.Empty;
            model.ShopID = (string)dataResource.Element("shopId") ?? string.Empty;

            // Purchase methods and the license URL are read only when the current GALSAREN is exactly
            // "460". Under any other GALSAREN they are reset, so a value left from an earlier parse
            // does not survive.
            if (AStoreStatic.CurrentGALSAREN.Equals("460")) // GALSAREN 460일 때만 소액결제 데이터 리스트 파싱
            {
                // ParsingPurchaseMethodList receives a null element when purchaseMethodList is
                // absent from dataResource.
                model.PurchaseMethods = ParsingPurchaseMethodList(dataResource.Element("purchaseMethodList"));
                model.LicenseUrl = (string)dataResource.Element("licenseUrl") ?? string.Empty;    //  라이센스 URL 확인을 위한 url스트링
            }
            else
            {
                // PurchaseMethods becomes null here, not an empty list, so readers must null-check
                // it. LicenseUrl becomes an empty string.
                model.PurchaseMethods = null;
                model.LicenseUrl = string.Empty;
            }

            model.disclaimerVersion = (string)dataResource.Element("disclaimerVersion") ?? "0.0.0.0";

            // Each medal lookup goes through sellerMedalIcon again. A missing gold, silver, bronze
            // or partner leaf becomes an empty string, but a missing sellerMedalIcon element
            // throws on the gold lookup.
            model.SellerMedalIconGold = (string)iconResource.Element("sellerMedalIcon").Element("gold") ?? string.Empty;
            model.SellerMedalIconSilver = (string)iconResource.Element("sellerMedalIcon").Element("silver") ?? string.Empty;
            model.SellerMedalIconBronze = (string)iconResource.Element("sellerMedalIcon").Element("bronze") ?? string.Empty;
            model.SellerMedalIconPartner = (string)iconResource.Element("sellerMedalIcon").Element("partner") ?? string.Empty;

            // The same rule holds for couponIcon and qnaIcon: a missing leaf gives an empty
            // string, and a missing parent throws.
            model.CouponIconNew = (string)iconResource.Element("couponIcon").Element("new") ?? string.Empty;
            model.QnaIconNew = (string)iconResource.Element("qnaIcon").Element("new") ?? string.Empty;

            // osIcon sits under osCertificationIcon and follows the same rule for a missing leaf
            // or a missing parent.
            model.OsIcon = (string)iconResource.Element("osCertificationIcon").Element("osIcon") ?? string.Empty;

            // The returned reference is the CommonResource.StoreCommon object itself.
            // GetStoreCommonModel's subscribers receive that same instance as Result.
            return model;
        }
    }
}
