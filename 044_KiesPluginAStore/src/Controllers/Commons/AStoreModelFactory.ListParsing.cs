/*
 * Turns XML responses from the store server into AStore model objects. Each ParsingXxxList or
 * detail method takes an XDocument and fills one model. Per-item work goes to helper methods that
 * select elements by name and copy their child values through AStoreXmlUtil.GetElementValue.
 * Root-level counts and flags are read straight from doc.Root. Most helpers return deferred LINQ
 * sequences, so the XML is walked again every time a returned collection is enumerated, and errors
 * inside their lambdas appear only at that point. Two methods depend on shared state:
 * StoreCommon.PGType in ParsingMemberProfile and AStoreStatic.AStoreManagerRef.IsPaymentTesting in
 * ParsingPurchaseMethodList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    ///     AStore 모델 팩토리 클래스
    /// </summary>
    public sealed partial class AStoreModelFactory
    {
        #region 서버 리턴 값으로부터 객체 만들기

        /// <summary>
        ///     대륙 및 국가 파싱
        /// </summary>
        /// <param name="xDoc">대륙 및 국가 Xml Document</param>
        /// <returns>국가 리스트 객체</returns>
        private ContinentList ParsingContinentList(XDocument xDoc)
        {
            // Root must have a continentList child. If it is missing, null reaches
            // ParsingContinents, and calling Descendants on it throws at once. currentNationId is
            // read directly from the root.
            return new ContinentList
                   {
                       Continents = ParsingContinents(xDoc.Root.Element("continentList")),
                       CurrentNationID = AStoreXmlUtil.GetElementValue(xDoc.Root, "currentNationId")
                   };
        }

        /// <summary>
        ///     DeviceList 파싱
        /// </summary>
        /// <param name="doc">DeviceList Xml Document</param>
        /// <returns>Device List 객체</returns>
        internal DeviceList ParsingDeviceList(XDocument doc)
        {
            // Devices stays a deferred sequence over every device element at any depth, and the
            // document is read again on each enumeration. The total count comes from the shared
            // ParsingTotalCount helper.
            return new DeviceList
                   {
                       Devices = ParsingDevice(doc),
                       TotalCount = ParsingTotalCount(doc)
                   };
        }

        /// <summary>
        ///     CategoryList 파싱
        /// </summary>
        /// <param name="doc">CategoryList Xml Document</param>
        /// <returns>Category List 객체</returns>
        private CategoryList ParsingCategoryList(XDocument doc)
        {
            // Holds only the category sequence from ParsingCategory. Nothing here is parsed until
            // Categories is enumerated, so a bad nameAuthYn value fails at that point.
            return new CategoryList
                   {
                       Categories = ParsingCategory(doc)
                   };
        }

        /// <summary>
        ///     SearchResultCategoryList 파싱
        /// </summary>
        /// <param name="xDoc">SearchResultCategoryList Xml Document</param>
        /// <returns>Search Result Category List 객체</returns>
        private CategoryList ParsingSearchResultCategoryList(XDocument xDoc)
        {
            // Uses the reduced category shape (id, name, count) that ParsingSearchResultCategory
            // produces for search results.
            var categoryList = new CategoryList
                               {
                                   Categories = ParsingSearchResultCategory(xDoc)
                               };

            // Any() enumerates the deferred sequence once to test for at least one category
            // element; the stored sequence is still lazy and is walked again by later callers.
            if (categoryList.Categories == null || !categoryList.Categories.Any())
            {
                var tempCategories = new List<Category>();
                // With no category in the response, the list gets one placeholder instead of
                // staying empty. It has CategoryCount "0", the SelectCategoryStr resource text as
                // name and an empty ID, so callers always receive at least one entry.
                var category = new Category
                               {
                                   CategoryCount = "0",
                                   CategoryName = StringResource.SelectCategoryStr,
                                   CategoryID = string.Empty
                               };
                tempCategories.Add(category);
                categoryList.Categories = tempCategories;
            }

            return categoryList;
        }

        /// <summary>
        ///     ProductList 파싱
        /// </summary>
        /// <param name="doc">ProductList Xml Document</param>
        /// <returns>ProductList 객체</returns>
        private ProductList ParsingProductList(XDocument doc)
        {
            // Products is deferred, but Recommends is materialized with ToList here. It takes the
            // content value of every recommend element anywhere in the document.
            return new ProductList
                   {
                       Products = ParsingProduct(doc),
                       LoginYN = ParsingLoginYN(doc),
                       TotalCount = ParsingTotalCount(doc),
                       Recommends = doc.Descendants("recommend").Select(each => new Recommend
                                                                               {
                                                                                   Content = AStoreXmlUtil.GetElementValue(each, "content")
                                                                               }).ToList()
                   };
        }

        /// <summary>
        ///     EligibleCoupon 파싱
        /// </summary>
        /// <param name="doc">EligibleCoupon Xml Document</param>
        /// <returns>EligibleCoupon 객체</returns>
        private EligibleCoupon ParsingEligibleCoupon(XDocument doc)
        {
            // Returns a non-null object in every case; when the root has no couponInfo child,
            // every field stays at its default.
            var eligibleCoupon = new EligibleCoupon();
            XElement couponInfo = doc.Root.Element("couponInfo");

            // Only a direct couponInfo child of the root is looked at; deeper ones are ignored.
            if (couponInfo != null)
            {
                eligibleCoupon.CouponName = AStoreXmlUtil.GetElementValue(couponInfo, "couponName");
                eligibleCoupon.DiscountRate = AStoreXmlUtil.GetElementValue(couponInfo, "discountRate");
                eligibleCoupon.IssueDate = AStoreXmlUtil.GetElementValue(couponInfo, "issueDate");
                eligibleCoupon.ExpireDate = AStoreXmlUtil.GetElementValue(couponInfo, "expireDate");
            }

            return eligibleCoupon;
        }

        /// <summary>
        ///     Banner List 파싱
        /// </summary>
        /// <param name="doc">Banner List Xml Document</param>
        /// <returns>Banner List 객체</returns>
        private BannerList ParsingBannerList(XDocument doc)
        {
            // Banners stays deferred, so the URL checks in ParsingBanner run on each enumeration,
            // not here.
            return new BannerList
                   {
                       Banners = ParsingBanner(doc)
                   };
        }

        /// <summary>
        ///     ProductEvent 파싱
        /// </summary>
        /// <param name="doc">ProductEvent Xml Document</param>
        /// <returns>ProductEvent 객체</returns>
        private ProductEvent ParsingProductEvent(XDocument doc)
        {
            // ParsingEventProduct is called twice. ProductInfo is taken from a separate call, not
            // from the Products value. First() throws InvalidOperationException when that call
            // yields no items, so the document must hold at least one event product. The remaining
            // fields are direct root children.
            return new ProductEvent
                   {
                       Products = ParsingEventProduct(doc),
                       ProductInfo = ParsingEventProduct(doc).First(),
                       DiscountYN = AStoreXmlUtil.GetElementValue(doc.Root, "discountYn"),
                       FreeYN = AStoreXmlUtil.GetElementValue(doc.Root, "freeYn"),
                       RatePercent = AStoreXmlUtil.GetElementValue(doc.Root, "ratePercent"),
                       AvailEndDate = AStoreXmlUtil.GetElementValue(doc.Root, "availEndDate"),
                       EventExplain = AStoreXmlUtil.GetElementValue(doc.Root, "eventExplain")
                   };
        }

        /// <summary>
        ///     PurchaseProductList 파싱
        /// </summary>
        /// <param name="doc">PurchaseProductList Xml Document</param>
        /// <returns>PurchaseProductList 객체</returns>
        internal PurchaseProductList ParsingPurchaseProductList(XDocument doc)
        {
            // Combines the purchased-product sequence, the shared total count and the root-level
            // updateCount value.
            return new PurchaseProductList
                   {
                       PurchaseProducts = ParsingPurchaseProducts(doc),
                       TotalCount = ParsingTotalCount(doc),
                       UpdateCount = AStoreXmlUtil.GetElementValue(doc.Root, "updateCount")
                   };
        }

        /// <summary>
        ///     PurchaseProductDetail 파싱
        /// </summary>
        /// <param name="xDoc">PurchaseProductDetail Xml Document</param>
        /// <returns>PurchaseProductDetail 객체</returns>
        internal PurchaseProductList ParsingPurchaseProductDetail(XDocument xDoc)
        {
            // Detail responses reuse the list type. Only PurchaseProducts is set, from
            // ParsingPurchaseProduct, and TotalCount and UpdateCount stay unset.
            return new PurchaseProductList
                   {
                       PurchaseProducts = ParsingPurchaseProduct(xDoc),
                   };
        }

        /// <summary>
        ///     CommentList 파싱
        /// </summary>
        /// <param name="doc">CommentList Xml Document</param>
        /// <returns>CommentList 객체</returns>
        private CommentList ParsingCommentList(XDocument doc)
        {
            // Besides the comments and the shared count and login flag, copies product-level
            // rating data from the root as raw strings: average rating, the user's own rating, the
            // rating flag and the buy flag.
            return new CommentList
                   {
                       Comments = ParsingComment(doc),
                       TotalCount = ParsingTotalCount(doc),
                       LoginYN = ParsingLoginYN(doc),
                       ProductID = AStoreXmlUtil.GetElementValue(doc.Root, "productId"),
                       AverageRating = AStoreXmlUtil.GetElementValue(doc.Root, "averageRating"),
                       MyRating = AStoreXmlUtil.GetElementValue(doc.Root, "myRating"),
                       RatingYN = AStoreXmlUtil.GetElementValue(doc.Root, "ratingYn"),
                       BuyYN = AStoreXmlUtil.GetElementValue(doc.Root, "buyYn")
                   };
        }

        /// <summary>
        ///     CouponList 파싱
        /// </summary>
        /// <param name="doc">CouponList Xml Document</param>
        /// <returns>CouponList 객체</returns>
        private CouponList ParsingCouponList(XDocument doc)
        {
            // newCouponYn is read from the root as a raw string next to the coupon sequence and
            // count.
            return new CouponList
                   {
                       Coupons = ParsingCoupon(doc),
                       TotalCount = ParsingTotalCount(doc),
                       NewCouponYN = AStoreXmlUtil.GetElementValue(doc.Root, "newCouponYn")
                   };
        }

        /// <summary>
        ///     QuestionList 파싱
        /// </summary>
        /// <param name="doc">QuestionList Xml Document</param>
        /// <returns>QuestionList 객체</returns>
        private QuestionList ParsingQuestionList(XDocument doc)
        {
            // Pairs the ParsingQuestion sequence with the shared total count.
            return new QuestionList
                   {
                       Questions = ParsingQuestion(doc),
                       TotalCount = ParsingTotalCount(doc)
                   };
        }

        /// <summary>
        ///     QnA 파싱
        /// </summary>
        /// <param name="doc">QnA Xml Document</param>
        /// <returns>QnA 객체</returns>
        private QnA ParsingQnADetail(XDocument doc)
        {
            // QuestionInfo uses First() on ParsingQuestion, so a QnA document with no question
            // throws InvalidOperationException. AnswerInfoList can be null when ParsingAnswer
            // fails.
            return new QnA
                   {
                       QuestionInfo = ParsingQuestion(doc).First(),
                       AnswerInfoList = ParsingAnswer(doc),
                       PurchaseProductInfo = ParsingQnaPurchaseProduct(doc)
                   };
        }

        /// <summary>
        ///     Answer List 파싱
        /// </summary>
        /// <param name="doc">Answer Xml Document</param>
        /// <returns>Answer List 객체</returns>
        private List<Answer> ParsingAnswer(XDocument doc)
        {
            // Unlike the other helpers, builds the answer list eagerly and reads only direct
            // answer children of the root, not answers nested deeper.
            List<Answer> answers = new List<Answer>();

            try
            {
                // A document with no answer children leaves the list empty, not null.
                foreach (XElement item in doc.Root.Elements("answer"))
                {
                    Answer answer = new Answer
                                    {
                                        AnswerDate = AStoreXmlUtil.GetElementValue(item, "answerDate"),
                                        AnswerTitle = AStoreXmlUtil.GetElementValue(item, "answerTitle"),
                                        AnswerRegister = AStoreXmlUtil.GetElementValue(item, "answerRegister"),
                                        AnswerContent = AStoreXmlUtil.GetElementValue(item, "answerContent")
                                    };
                    answers.Add(answer);
                }
            }
            catch
            {
                // Any exception while reading, for example a document without a root, discards the
                // answers already collected and returns null. Callers must tell null (failure)
                // apart from an empty list (no answers).
                answers = null;
            }
            return answers;
        }

        /// <summary>
        ///     ScreenShot 파싱
        /// </summary>
        /// <param name="doc">ScreenShot Xml Document</param>
        /// <returns>ScreenShot 객체</returns>
        private ScreenShot ParsingScreenShot(XDocument doc)
        {
            // Reads eight fixed root-level values, img1 to img4 and their img1b to img4b
            // counterparts. It does not loop, so any further image elements are not read.
            return new ScreenShot
                   {
                       Img1 = AStoreXmlUtil.GetElementValue(doc.Root, "img1"),
                       Img2 = AStoreXmlUtil.GetElementValue(doc.Root, "img2"),
                       Img3 = AStoreXmlUtil.GetElementValue(doc.Root, "img3"),
                       Img4 = AStoreXmlUtil.GetElementValue(doc.Root, "img4"),
                       Img1b = AStoreXmlUtil.GetElementValue(doc.Root, "img1b"),
                       Img2b = AStoreXmlUtil.GetElementValue(doc.Root, "img2b"),
                       Img3b = AStoreXmlUtil.GetElementValue(doc.Root, "img3b"),
                       Img4b = AStoreXmlUtil.GetElementValue(doc.Root, "img4b")
                   };
        }

        /// <summary>
        ///     MemberProfile 정보를 파싱
        /// </summary>
        /// <param name="doc">MemberProfile 정보가 포함된 Xml Document</param>
        /// <returns>파싱이 된 MemberProfile 객체</returns>
        private MemberProfile ParsingMemberProfile(XDocument doc)
        {
            // Like ParsingEligibleCoupon, always returns an object; a missing memberProfile child
            // yields an empty profile.
            var memberProfile = new MemberProfile();
            XElement profileEl = doc.Root.Element("memberProfile");
            if (profileEl != null)
            {
                memberProfile.Email = AStoreXmlUtil.GetElementValue(profileEl, "email");
                memberProfile.GenderCode = AStoreXmlUtil.GetElementValue(profileEl, "genderCode");
                memberProfile.FirstName = AStoreXmlUtil.GetElementValue(profileEl, "firstName");
                memberProfile.LastName = AStoreXmlUtil.GetElementValue(profileEl, "lastName");
                memberProfile.BirthYear = AStoreXmlUtil.GetElementValue(profileEl, "birthYear");
                memberProfile.BirthMonth = AStoreXmlUtil.GetElementValue(profileEl, "birthMonth");
                memberProfile.BirthDate = AStoreXmlUtil.GetElementValue(profileEl, "birthDate");
                memberProfile.CountryID = AStoreXmlUtil.GetElementValue(profileEl, "countryId");
                memberProfile.CountryName = AStoreXmlUtil.GetElementValue(profileEl, "countryName");
                memberProfile.NewsAgreementYN = AStoreXmlUtil.GetElementValue(profileEl, "newsAgreementYn");
                memberProfile.EasyBuyYN = AStoreXmlUtil.GetElementValue(profileEl, "easyBuyYn");
                memberProfile.PpcYN = AStoreXmlUtil.GetElementValue(profileEl, "ppcYn");
                // StoreCommon.PGType chooses which URL fills PgUrl: "1" selects pgUri2, and any
                // other value selects pgUri. A null PGType also gives pgUri, because
                // "1".Equals(null) is false.
                if ("1".Equals(StoreCommon.PGType))
                {
                    memberProfile.PgUrl = AStoreXmlUtil.GetElementValue(profileEl, "pgUri2");
                }
                else
                {
                    memberProfile.PgUrl = AStoreXmlUtil.GetElementValue(profileEl, "pgUri");
                }
            }
            return memberProfile;
        }

        /// <summary>
        ///     Continent 파싱
        /// </summary>
        /// <param name="xEl">ContinentList Element</param>
        internal IEnumerable<Continent> ParsingContinents(XElement xEl)
        {
            // Matches continentInfo at any depth below xEl. Nations is built by calling
            // ParsingNation on each continent's nationalList child inside the deferred Select. If
            // a continent lacks that child, ParsingNation receives null, and enumerating the
            // continents throws.
            IEnumerable<Continent> continents = xEl.Descendants("continentInfo").Select(
                each => new Continent
                {
                    ContinentName = AStoreXmlUtil.GetElementValue(each, "continentName"),
                    Nations = ParsingNation(each.Element("nationalList")),
                });
            return continents;
        }

        /// <summary>
        ///     PurchaseMethodInfo 파싱
        /// </summary>
        /// <param name="xEl">PurchaseMethodList Element</param>
        private IEnumerable<PurchaseMethod> ParsingPurchaseMethodList(XElement xEl)
        {
            // A null element returns null, not an empty list, so callers must check for null.
            if (xEl == null)
            {
                return null;
            }
            // For a non-null element the result always holds exactly two entries, type "04" first
            // and then type "05", even when neither type has matching items.
            List<PurchaseMethod> purchaseMethodList = new List<PurchaseMethod>();

            // Keeps purchaseMethodInfo elements whose purchaseMethodType text is exactly "04".
            // Casting a missing child to string gives null, so items without a type are dropped
            // instead of throwing.
            IEnumerable<PurchaseMethodInfo> cyberCash = xEl.Descendants("purchaseMethodInfo").Where(realCyberCashItem => (string)realCyberCashItem.Element("purchaseMethodType") == "04").Select(
                realCyberCashItem => new PurchaseMethodInfo
                {
                    PurchaseMethodName = AStoreXmlUtil.GetElementValue(realCyberCashItem, "purchaseMethodName"),
                    PurchaseMethodId = AStoreXmlUtil.GetElementValue(realCyberCashItem, "purchaseMethodId"),
                    CardCorpSeq = AStoreXmlUtil.GetElementValue(realCyberCashItem, "cardCorpSeq"),
                    WebUri = AStoreXmlUtil.GetElementValue(realCyberCashItem, "webUri"),
                    PaymentFlag = AStoreXmlUtil.GetElementValue(realCyberCashItem, "paymentFlag")
                });

            // Filters the same deferred sequence on PaymentFlag equal to the exact, case-sensitive
            // string "true"; "True" or a missing flag is excluded.
            IEnumerable<PurchaseMethodInfo> realCyberCash = cyberCash.Where(cyberCashItem => cyberCashItem.PaymentFlag == "true");

            PurchaseMethod cyberCashMethod = new PurchaseMethod();
            cyberCashMethod.PurchaseMethodType = "04";

            // IsPaymentTesting is read once, here at parse time. Example: three "04" items flagged
            // true, false and missing give all 3 infos in test mode and only 1 otherwise. The
            // chosen sequence is still deferred and re-reads xEl when enumerated.
            if (AStoreStatic.AStoreManagerRef.IsPaymentTesting)
            {
                cyberCashMethod.PurchaseMethodInfos = cyberCash;
            }
            else
            {
                cyberCashMethod.PurchaseMethodInfos = realCyberCash;
            }

            purchaseMethodList.Add(cyberCashMethod);

            // Same selection as type "04", applied to purchaseMethodType "05".
            IEnumerable<PurchaseMethodInfo> prepaid = xEl.Descendants("purchaseMethodInfo").Where(realPrepaidItem => (string)realPrepaidItem.Element("purchaseMethodType") == "05").Select(
                realPrepaidItem => new PurchaseMethodInfo
                {
                    PurchaseMethodName = AStoreXmlUtil.GetElementValue(realPrepaidItem, "purchaseMethodName"),
                    PurchaseMethodId = AStoreXmlUtil.GetElementValue(realPrepaidItem, "purchaseMethodId"),
                    CardCorpSeq = AStoreXmlUtil.GetElementValue(realPrepaidItem, "cardCorpSeq"),
                    WebUri = AStoreXmlUtil.GetElementValue(realPrepaidItem, "webUri"),
                    PaymentFlag = AStoreXmlUtil.GetElementValue(realPrepaidItem, "paymentFlag")
                });

            // Same exact "true" rule as for type "04".
            IEnumerable<PurchaseMethodInfo> realPrepaid = prepaid.Where(prepaidItem => prepaidItem.PaymentFlag == "true");

            PurchaseMethod purchaserPrepaid = new PurchaseMethod();
            purchaserPrepaid.PurchaseMethodType = "05";
            
            // Applies the same test-mode rule: all "05" items while testing, only flagged ones
            // otherwise.
            if (AStoreStatic.AStoreManagerRef.IsPaymentTesting)
            {
                purchaserPrepaid.PurchaseMethodInfos = prepaid;
            }
            else
            {
                purchaserPrepaid.PurchaseMethodInfos = realPrepaid;
            }

            purchaseMethodList.Add(purchaserPrepaid);

            // Returned as a List typed as IEnumerable<PurchaseMethod>; the outer list is eager,
            // but each PurchaseMethodInfos inside stays deferred.
            return purchaseMethodList;
        }

        /// <summary>
        ///     Nation 파싱
        /// </summary>
        /// <param name="xEl">NationList Element</param>
        private IEnumerable<Nation> ParsingNation(XElement xEl)
        {
            // Query syntax with the same deferred behaviour as the method-syntax helpers.
            // nationalInfo elements are matched at any depth below xEl, and xEl must not be null.
            IEnumerable<Nation> nations =
                from element in xEl.Descendants("nationalInfo")
                select new Nation
                {
                    NationID = AStoreXmlUtil.GetElementValue(element, "nationalId"),
                    NationName = AStoreXmlUtil.GetElementValue(element, "nationalName"),
                    NationUrl = AStoreXmlUtil.GetElementValue(element, "nationalUri"),
                };
            return nations;
        }

        /// <summary>
        ///     Device 파싱
        /// </summary>
        /// <param name="doc">Device를 포함하고 있는 Xml Document</param>
        private IEnumerable<Device> ParsingDevice(XDocument doc)
        {
            // Matches device elements anywhere in the document. Each one maps to id, name and
            // image values, with no filtering.
            IEnumerable<Device> devices = doc.Descendants("device").Select(
                each => new Device
                {
                    DeviceID = AStoreXmlUtil.GetElementValue(each, "deviceId"),
                    DeviceName = AStoreXmlUtil.GetElementValue(each, "deviceName"),
                    DeviceImg = AStoreXmlUtil.GetElementValue(each, "deviceImg"),
                });
            return devices;
        }

        /// <summary>
        ///     Category 파싱
        /// </summary>
        /// <param name="doc">Category 정보가 담긴 Xml Document</param>
        private IEnumerable<Category> ParsingCategory(XDocument doc)
        {
            // Matches every category element at any depth. SubCategories is itself a nested
            // deferred sequence over that category's subCategory descendants.
            IEnumerable<Category> categories = doc.Descendants("category").Select(
                each => new Category
                {
                    CategorySpecialOpt = AStoreXmlUtil.GetElementValue(each, "categorySpecialOpt"),
                    CategoryID = AStoreXmlUtil.GetElementValue(each, "categoryId"),
                    CategoryName = AStoreXmlUtil.GetElementValue(each, "categoryName"),
                    NameAuthYn = Boolean.Parse(AStoreXmlUtil.GetElementValue(each, "nameAuthYn", Boolean.FalseString)),
                    SubCategories = each.Descendants("subCategory").Select(
                        items => new SubCategory
                        {
                            MainCategoryID = AStoreXmlUtil.GetElementValue(items, "mainCategoryId"),
                            SubCategoryID = AStoreXmlUtil.GetElementValue(items, "subCategoryId"),
                            SubCategoryName = AStoreXmlUtil.GetElementValue(items, "subCategoryName"),
                            NameAuthYn = Boolean.Parse(AStoreXmlUtil.GetElementValue(each, "nameAuthYn", Boolean.FalseString))
                        })
                });
            return categories;
        }

        /// <summary>
        ///     SearchResultCategory 파싱
        /// </summary>
        /// <param name="doc">SearchResultCategory 정보가 담긴 Xml Document</param>
        private IEnumerable<Category> ParsingSearchResultCategory(XDocument doc)
        {
            // Reads only the id, name and per-category result count, not subcategories or flags,
            // because search responses feed the category filter.
            IEnumerable<Category> categories = doc.Descendants("category").Select(
                each => new Category
                {
                    CategoryID = AStoreXmlUtil.GetElementValue(each, "categoryId"),
                    CategoryName = AStoreXmlUtil.GetElementValue(each, "categoryName"),
                    CategoryCount = AStoreXmlUtil.GetElementValue(each, "categoryCount")
                });
            return categories;
        }

        /// <summary>
        ///     Banner 파싱
        /// </summary>
        /// <param name="doc">Banner 정보가 담긴 Xml Document</param>
        private IEnumerable<Banner> ParsingBanner(XDocument doc)
        {
            // Each of the three URL fields is checked with AStoreUtil.IsValidUrl and becomes
            // string.Empty when the check fails. Each value is fetched twice, once for the check
            // and once for assignment. The flags, list id and title are copied without checks.
            IEnumerable<Banner> banners = doc.Descendants("banner").Select(
                each => new Banner
                {
                    BannerImg = AStoreUtil.IsValidUrl(AStoreXmlUtil.GetElementValue(each, "bannerImg")) ?
                            AStoreXmlUtil.GetElementValue(each, "bannerImg") : string.Empty,
                    BannerLink = AStoreUtil.IsValidUrl(AStoreXmlUtil.GetElementValue(each, "bannerLink")) ?
                            AStoreXmlUtil.GetElementValue(each, "bannerLink") : string.Empty,
                    BannerDataUri = AStoreUtil.IsValidUrl(AStoreXmlUtil.GetElementValue(each, "bannerDataUri")) ?
                            AStoreXmlUtil.GetElementValue(each, "bannerDataUri") : string.Empty,
                    PageFlag = AStoreXmlUtil.GetElementValue(each, "pageFlag"),
                    LinkFlag = AStoreXmlUtil.GetElementValue(each, "linkFlag"),
                    BannerListId = AStoreXmlUtil.GetElementValue(each, "bannerListId"),
                    BannerTitle = AStoreXmlUtil.GetElementValue(each, "bannerTitle")
                });
            return banners;
        }

        /// <summary>
        ///     Product 파싱
        /// </summary>
        /// <param name="doc">Product 정보가 담긴 Xml Document</param>
        internal IEnumerable<Product> ParsingProduct(XDocument doc)
        {
            // Matches product elements at any depth and copies every field as a raw string;
            // prices, ratings, sizes and dates are not converted. wishItemId is the only field
            // read with a third argument, an empty string. The sequence is deferred, so it is
            // rebuilt from the document on each enumeration.
            IEnumerable<Product> products = doc.Descendants("product").Select(each => new Product
                                                                                      {
                                                                                          ContentImgBig = AStoreXmlUtil.GetElementValue(each, "contentImgBig"),
                                                                                          ContentImgSmall = AStoreXmlUtil.GetElementValue(each, "contentImgSmall"),
                                                                                          EventType = AStoreXmlUtil.GetElementValue(each, "eventType"),
                                                                                          ProductID = AStoreXmlUtil.GetElementValue(each, "productId"),
                                                                                          ProductName = AStoreXmlUtil.GetElementValue(each, "productName"),
                                                                                          ProductVersion = AStoreXmlUtil.GetElementValue(each, "productVersion"),
                                                                                          ProductDesc = AStoreXmlUtil.GetElementValue(each, "productDesc"),
                                                                                          RegisterDate = AStoreXmlUtil.GetElementValue(each, "registerDate"),
                                                                                          AgeLimit = AStoreXmlUtil.GetElementValue(each, "ageLimit"),
                                                                                          FileSize = AStoreXmlUtil.GetElementValue(each, "fileSize"),
                                                                                          PlayType = AStoreXmlUtil.GetElementValue(each, "playType"),
                                                                                          OSName = AStoreXmlUtil.GetElementValue(each, "osName"),
                                                                                          CategoryID = AStoreXmlUtil.GetElementValue(each, "categoryId"),
                                                                                          CategoryName = AStoreXmlUtil.GetElementValue(each, "categoryName"),
                                                                                          SellerName = AStoreXmlUtil.GetElementValue(each, "sellerName"),
                                                                                          SellerMedal = AStoreXmlUtil.GetElementValue(each, "sellerMedal"),
                                                                                          NormalPrice = AStoreXmlUtil.GetElementValue(each, "normalPrice"),
                                                                                          SellingPrice = AStoreXmlUtil.GetElementValue(each, "sellingPrice"),
                                                                                          AverageRating = AStoreXmlUtil.GetElementValue(each, "averageRating"),
                                                                                          AvailableYN = AStoreXmlUtil.GetElementValue(each, "availableYn"),
                                                                                          AvailableDevice = AStoreXmlUtil.GetElementValue(each, "availableDeviceGroup"),
                                                                                          FreeYN = AStoreXmlUtil.GetElementValue(each, "freeYn"),
                                                                                          FreeTrialYN = AStoreXmlUtil.GetElementValue(each, "freeTrialYn"),
                                                                                          WishListItemID = AStoreXmlUtil.GetElementValue(each, "wishItemId", ""),
                                                                                          OsCertificationYN = AStoreXmlUtil.GetElementValue(each, "osCertificationYn"),
                                                                                          Languages = AStoreXmlUtil.GetElementValue(each, "languages"),
                                                                                          BuyYN = AStoreXmlUtil.GetElementValue(each, "buyYn"),
                                                                                          EventYN = AStoreXmlUtil.GetElementValue(each, "eventYn"),
                                                                                          ContentType = AStoreXmlUtil.GetElementValue(each, "contentType"),
                                                                                          SellerUri = AStoreXmlUtil.GetElementValue(each, "sellerUri"),
                                                                                          SellerId = AStoreXmlUtil.GetElementValue(each, "sellerId"),
                                                                                          ApiVer = AStoreXmlUtil.GetElementValue(each, "apiVer"),
                                                                                          ContentGradeImgUrl = AStoreXmlUtil.GetElementValue(each, "contentGradeImgUrl")
                                                                                      });
            return products;
        }

        #endregion
    }
}
