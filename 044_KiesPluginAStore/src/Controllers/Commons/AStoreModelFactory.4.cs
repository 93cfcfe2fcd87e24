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
            // currentNationId is read from the root directly, not from inside continentList.
            return new ContinentList
                   {
                       Continents = ParsingContinents(xDoc.Root.Element("continentList")),
                       CurrentNationID = AStoreUtil.GetElementValue(xDoc.Root, "currentNationId")
                   };
        }

        /// <summary>
        ///     DeviceList 파싱
        /// </summary>
        /// <param name="doc">DeviceList Xml Document</param>
        /// <returns>Device List 객체</returns>
        private DeviceList ParsingDeviceList(XDocument doc)
        {
            // TotalCount comes from the server's reply, not from counting the devices, so it can
            // differ from the number of devices parsed.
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
            // Categories is a deferred query, so the Any() check below parses the document once.
            // Later enumerations parse it again and create fresh Category objects each time.
            var categoryList = new CategoryList
                               {
                                   Categories = ParsingSearchResultCategory(xDoc)
                               };

            // An empty search result is swapped for a single placeholder "select category" entry
            // with count "0" and an empty ID. Callers can therefore rely on at least one entry,
            // and they have to treat the empty CategoryID as "no category".
            if (categoryList.Categories == null || !categoryList.Categories.Any())
            {
                var tempCategories = new List<Category>();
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
            return new ProductList
                   {
                       Products = ParsingProduct(doc),
                       LoginYN = ParsingLoginYN(doc),
                       TotalCount = ParsingTotalCount(doc)
                   };
        }

        /// <summary>
        ///     EligibleCoupon 파싱
        /// </summary>
        /// <param name="doc">EligibleCoupon Xml Document</param>
        /// <returns>EligibleCoupon 객체</returns>
        private EligibleCoupon ParsingEligibleCoupon(XDocument doc)
        {
            var eligibleCoupon = new EligibleCoupon();
            // Without a couponInfo element this returns an EligibleCoupon with no fields set,
            // never null.
            XElement couponInfo = doc.Root.Element("couponInfo");

            if (couponInfo != null)
            {
                eligibleCoupon.CouponName = AStoreUtil.GetElementValue(couponInfo, "couponName");
                eligibleCoupon.DiscountRate = AStoreUtil.GetElementValue(couponInfo, "discountRate");
                eligibleCoupon.IssueDate = AStoreUtil.GetElementValue(couponInfo, "issueDate");
                eligibleCoupon.ExpireDate = AStoreUtil.GetElementValue(couponInfo, "expireDate");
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
            // ParsingEventProduct runs twice on the same document, and First() throws
            // InvalidOperationException when the reply has no event product. ProductInfo is a
            // separate object from Products' first element, because the deferred sequence builds
            // new objects each time it is enumerated.
            return new ProductEvent
                   {
                       Products = ParsingEventProduct(doc),
                       ProductInfo = ParsingEventProduct(doc).First(),
                       DiscountYN = AStoreUtil.GetElementValue(doc.Root, "discountYn"),
                       FreeYN = AStoreUtil.GetElementValue(doc.Root, "freeYn"),
                       RatePercent = AStoreUtil.GetElementValue(doc.Root, "ratePercent"),
                       AvailEndDate = AStoreUtil.GetElementValue(doc.Root, "availEndDate"),
                       EventExplain = AStoreUtil.GetElementValue(doc.Root, "eventExplain")
                   };
        }

        /// <summary>
        ///     PurchaseProductList 파싱
        /// </summary>
        /// <param name="doc">PurchaseProductList Xml Document</param>
        /// <returns>PurchaseProductList 객체</returns>
        private PurchaseProductList ParsingPurchaseProductList(XDocument doc)
        {
            return new PurchaseProductList
                   {
                       PurchaseProducts = ParsingPurchaseProducts(doc),
                       TotalCount = ParsingTotalCount(doc),
                       UpdateCount = AStoreUtil.GetElementValue(doc.Root, "updateCount")
                   };
        }

        /// <summary>
        ///     PurchaseProductDetail 파싱
        /// </summary>
        /// <param name="xDoc">PurchaseProductDetail Xml Document</param>
        /// <returns>PurchaseProductDetail 객체</returns>
        private PurchaseProductList ParsingPurchaseProductDetail(XDocument xDoc)
        {
            // A detail reply is wrapped in the list type without TotalCount or UpdateCount, so
            // those stay unset.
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
            return new CommentList
                   {
                       Comments = ParsingComment(doc),
                       TotalCount = ParsingTotalCount(doc),
                       LoginYN = ParsingLoginYN(doc),
                       ProductID = AStoreUtil.GetElementValue(doc.Root, "productId"),
                       AverageRating = AStoreUtil.GetElementValue(doc.Root, "averageRating"),
                       MyRating = AStoreUtil.GetElementValue(doc.Root, "myRating"),
                       RatingYN = AStoreUtil.GetElementValue(doc.Root, "ratingYn"),
                       BuyYN = AStoreUtil.GetElementValue(doc.Root, "buyYn")
                   };
        }

        /// <summary>
        ///     CouponList 파싱
        /// </summary>
        /// <param name="doc">CouponList Xml Document</param>
        /// <returns>CouponList 객체</returns>
        private CouponList ParsingCouponList(XDocument doc)
        {
            return new CouponList
                   {
                       Coupons = ParsingCoupon(doc),
                       TotalCount = ParsingTotalCount(doc),
                       NewCouponYN = AStoreUtil.GetElementValue(doc.Root, "newCouponYn")
                   };
        }

        /// <summary>
        ///     QuestionList 파싱
        /// </summary>
        /// <param name="doc">QuestionList Xml Document</param>
        /// <returns>QuestionList 객체</returns>
        private QuestionList ParsingQuestionList(XDocument doc)
        {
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
            List<Answer> answers = new List<Answer>();

            // Any exception while reading the answers discards the partial list and returns null.
            // Callers have to tell apart null (parse failure) from an empty list (no answer
            // elements).
            try
            {
                // Only direct child answer elements of the root are read; answers nested deeper
                // are ignored.
                foreach (XElement item in doc.Root.Elements("answer"))
                {
                    Answer answer = new Answer
                                    {
                                        AnswerDate = AStoreUtil.GetElementValue(item, "answerDate"),
                                        AnswerTitle = AStoreUtil.GetElementValue(item, "answerTitle"),
                                        AnswerRegister = AStoreUtil.GetElementValue(item, "answerRegister"),
                                        AnswerContent = AStoreUtil.GetElementValue(item, "answerContent")
                                    };
                    answers.Add(answer);
                }
            }
            catch
            {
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
            // Each image field takes the element's value, or GetElementValue's default when that
            // element is absent.
            return new ScreenShot
                   {
                       Img1 = AStoreUtil.GetElementValue(doc.Root, "img1"),
                       Img2 = AStoreUtil.GetElementValue(doc.Root, "img2"),
                       Img3 = AStoreUtil.GetElementValue(doc.Root, "img3"),
                       Img4 = AStoreUtil.GetElementValue(doc.Root, "img4"),
                       Img1b = AStoreUtil.GetElementValue(doc.Root, "img1b"),
                       Img2b = AStoreUtil.GetElementValue(doc.Root, "img2b"),
                       Img3b = AStoreUtil.GetElementValue(doc.Root, "img3b"),
                       Img4b = AStoreUtil.GetElementValue(doc.Root, "img4b")
                   };
        }

        /// <summary>
        ///     MemberProfile 정보를 파싱
        /// </summary>
        /// <param name="doc">MemberProfile 정보가 포함된 Xml Document</param>
        /// <returns>파싱이 된 MemberProfile 객체</returns>
        private MemberProfile ParsingMemberProfile(XDocument doc)
        {
            var memberProfile = new MemberProfile();
            // If the reply has no memberProfile element, an empty MemberProfile with all fields
            // unset is returned instead of null.
            XElement profileEl = doc.Root.Element("memberProfile");
            if (profileEl != null)
            {
                memberProfile.Email = AStoreUtil.GetElementValue(profileEl, "email");
                memberProfile.GenderCode = AStoreUtil.GetElementValue(profileEl, "genderCode");
                memberProfile.FirstName = AStoreUtil.GetElementValue(profileEl, "firstName");
                memberProfile.LastName = AStoreUtil.GetElementValue(profileEl, "lastName");
                memberProfile.BirthYear = AStoreUtil.GetElementValue(profileEl, "birthYear");
                memberProfile.BirthMonth = AStoreUtil.GetElementValue(profileEl, "birthMonth");
                memberProfile.BirthDate = AStoreUtil.GetElementValue(profileEl, "birthDate");
                memberProfile.CountryID = AStoreUtil.GetElementValue(profileEl, "countryId");
                memberProfile.CountryName = AStoreUtil.GetElementValue(profileEl, "countryName");
                memberProfile.NewsAgreementYN = AStoreUtil.GetElementValue(profileEl, "newsAgreementYn");
                memberProfile.EasyBuyYN = AStoreUtil.GetElementValue(profileEl, "easyBuyYn");
                memberProfile.PpcYN = AStoreUtil.GetElementValue(profileEl, "ppcYn");
                // StoreCommon.PGType is compared as a string. Only exactly "1" selects pgUri2; any
                // other value, including null, falls back to pgUri.
                if ("1".Equals(StoreCommon.PGType))
                {
                    memberProfile.PgUrl = AStoreUtil.GetElementValue(profileEl, "pgUri2");
                }
                else
                {
                    memberProfile.PgUrl = AStoreUtil.GetElementValue(profileEl, "pgUri");
                }
            }
            return memberProfile;
        }

        /// <summary>
        ///     Continent 파싱
        /// </summary>
        /// <param name="xEl">ContinentList Element</param>
        private IEnumerable<Continent> ParsingContinents(XElement xEl)
        {
            // Deferred query, so nothing is parsed until enumeration. xEl must not be null; a
            // reply without continentList throws NullReferenceException here, before anything is
            // enumerated.
            IEnumerable<Continent> continents = xEl.Descendants("continentInfo").Select(
                each => new Continent
                {
                    ContinentName = AStoreUtil.GetElementValue(each, "continentName"),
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
            if (xEl == null)
            {
                return null;
            }
            List<PurchaseMethod> purchaseMethodList = new List<PurchaseMethod>();

            // Only purchaseMethodInfo elements whose purchaseMethodType is exactly "04" land in
            // this group. The cast to string gives null for a missing element, so entries with no
            // type are dropped here and also from the "05" group below. The query is deferred: it
            // re-reads xEl every time the result is enumerated.
            IEnumerable<PurchaseMethodInfo> cyberCash = xEl.Descendants("purchaseMethodInfo").Where(realCyberCashItem => (string)realCyberCashItem.Element("purchaseMethodType") == "04").Select(
                realCyberCashItem => new PurchaseMethodInfo
                {
                    PurchaseMethodName = AStoreUtil.GetElementValue(realCyberCashItem, "purchaseMethodName"),
                    PurchaseMethodId = AStoreUtil.GetElementValue(realCyberCashItem, "purchaseMethodId"),
                    CardCorpSeq = AStoreUtil.GetElementValue(realCyberCashItem, "cardCorpSeq"),
                    WebUri = AStoreUtil.GetElementValue(realCyberCashItem, "webUri"),
                    PaymentFlag = AStoreUtil.GetElementValue(realCyberCashItem, "paymentFlag")
                });

            // The filter compares exactly against "true", so "True", "1" or a missing paymentFlag
            // all count as disabled. This filtered sequence is what ordinary users are offered.
            IEnumerable<PurchaseMethodInfo> realCyberCash = cyberCash.Where(cyberCashItem => cyberCashItem.PaymentFlag == "true");

            PurchaseMethod cyberCashMethod = new PurchaseMethod();
            cyberCashMethod.PurchaseMethodType = "04";

            // IsPaymentTesting is read now, at parse time, so changing the flag later does not
            // affect lists already built. In testing mode every "04" entry is shown, including
            // those with paymentFlag other than "true".
            if (AStoreStatic.AStoreManagerRef.IsPaymentTesting)
            {
                cyberCashMethod.PurchaseMethodInfos = cyberCash;
            }
            else
            {
                cyberCashMethod.PurchaseMethodInfos = realCyberCash;
            }

            // The "04" group is always added, even when it ends up with no entries, so callers
            // always get a list of exactly two groups in the order "04" then "05". The only
            // exception is a null xEl, which returns null.
            purchaseMethodList.Add(cyberCashMethod);

            // Same rule as the "04" group, applied to entries whose purchaseMethodType is "05".
            // Any other type value does not appear in the result at all.
            IEnumerable<PurchaseMethodInfo> prepaid = xEl.Descendants("purchaseMethodInfo").Where(realPrepaidItem => (string)realPrepaidItem.Element("purchaseMethodType") == "05").Select(
                realPrepaidItem => new PurchaseMethodInfo
                {
                    PurchaseMethodName = AStoreUtil.GetElementValue(realPrepaidItem, "purchaseMethodName"),
                    PurchaseMethodId = AStoreUtil.GetElementValue(realPrepaidItem, "purchaseMethodId"),
                    CardCorpSeq = AStoreUtil.GetElementValue(realPrepaidItem, "cardCorpSeq"),
                    WebUri = AStoreUtil.GetElementValue(realPrepaidItem, "webUri"),
                    PaymentFlag = AStoreUtil.GetElementValue(realPrepaidItem, "paymentFlag")
                });

            IEnumerable<PurchaseMethodInfo> realPrepaid = prepaid.Where(prepaidItem => prepaidItem.PaymentFlag == "true");

            PurchaseMethod purchaserPrepaid = new PurchaseMethod();
            purchaserPrepaid.PurchaseMethodType = "05";
            
            // The testing flag is read a second time here, separately from the "04" check.
            if (AStoreStatic.AStoreManagerRef.IsPaymentTesting)
            {
                purchaserPrepaid.PurchaseMethodInfos = prepaid;
            }
            else
            {
                purchaserPrepaid.PurchaseMethodInfos = realPrepaid;
            }

            purchaseMethodList.Add(purchaserPrepaid);

            return purchaseMethodList;
        }

        /// <summary>
        ///     Nation 파싱
        /// </summary>
        /// <param name="xEl">NationList Element</param>
        private IEnumerable<Nation> ParsingNation(XElement xEl)
        {
            // Deferred and not null-checked; a continent with no nationalList throws
            // NullReferenceException when the continents are enumerated, not when they are built.
            IEnumerable<Nation> nations =
                from element in xEl.Descendants("nationalInfo")
                select new Nation
                {
                    NationID = AStoreUtil.GetElementValue(element, "nationalId"),
                    NationName = AStoreUtil.GetElementValue(element, "nationalName"),
                    NationUrl = AStoreUtil.GetElementValue(element, "nationalUri"),
                };
            return nations;
        }

        /// <summary>
        ///     Device 파싱
        /// </summary>
        /// <param name="doc">Device를 포함하고 있는 Xml Document</param>
        private IEnumerable<Device> ParsingDevice(XDocument doc)
        {
            // Matches device elements at any depth in the document. The result is lazy, so a
            // DeviceList re-parses the document on each enumeration.
            IEnumerable<Device> devices = doc.Descendants("device").Select(
                each => new Device
                {
                    DeviceID = AStoreUtil.GetElementValue(each, "deviceId"),
                    DeviceName = AStoreUtil.GetElementValue(each, "deviceName"),
                    DeviceImg = AStoreUtil.GetElementValue(each, "deviceImg"),
                });
            return devices;
        }

        /// <summary>
        ///     Category 파싱
        /// </summary>
        /// <param name="doc">Category 정보가 담긴 Xml Document</param>
        private IEnumerable<Category> ParsingCategory(XDocument doc)
        {
            // Descendants matches category elements at any depth, so nested categories also appear
            // as top-level entries.
            IEnumerable<Category> categories = doc.Descendants("category").Select(
                each => new Category
                {
                    CategorySpecialOpt = AStoreUtil.GetElementValue(each, "categorySpecialOpt"),
                    CategoryID = AStoreUtil.GetElementValue(each, "categoryId"),
                    CategoryName = AStoreUtil.GetElementValue(each, "categoryName"),
                    NameAuthYn = Boolean.Parse(AStoreUtil.GetElementValue(each, "nameAuthYn", Boolean.FalseString)),
                    SubCategories = each.Descendants("subCategory").Select(
                        items => new SubCategory
                        {
                            MainCategoryID = AStoreUtil.GetElementValue(items, "mainCategoryId"),
                            SubCategoryID = AStoreUtil.GetElementValue(items, "subCategoryId"),
                            SubCategoryName = AStoreUtil.GetElementValue(items, "subCategoryName"),
                            NameAuthYn = Boolean.Parse(AStoreUtil.GetElementValue(each, "nameAuthYn", Boolean.FalseString))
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
            IEnumerable<Category> categories = doc.Descendants("category").Select(
                each => new Category
                {
                    CategoryID = AStoreUtil.GetElementValue(each, "categoryId"),
                    CategoryName = AStoreUtil.GetElementValue(each, "categoryName"),
                    CategoryCount = AStoreUtil.GetElementValue(each, "categoryCount")
                });
            return categories;
        }

        /// <summary>
        ///     Banner 파싱
        /// </summary>
        /// <param name="doc">Banner 정보가 담긴 Xml Document</param>
        private IEnumerable<Banner> ParsingBanner(XDocument doc)
        {
            IEnumerable<Banner> banners = doc.Descendants("banner").Select(
                each => new Banner
                {
                    BannerImg = AStoreUtil.IsValidUrl(AStoreUtil.GetElementValue(each, "bannerImg")) ?
                            AStoreUtil.GetElementValue(each, "bannerImg") : string.Empty,
                    BannerLink = AStoreUtil.IsValidUrl(AStoreUtil.GetElementValue(each, "bannerLink")) ?
                            AStoreUtil.GetElementValue(each, "bannerLink") : string.Empty,
                    BannerDataUri = AStoreUtil.IsValidUrl(AStoreUtil.GetElementValue(each, "bannerDataUri")) ?
                            AStoreUtil.GetElementValue(each, "bannerDataUri") : string.Empty,
                    PageFlag = AStoreUtil.GetElementValue(each, "pageFlag"),
                    LinkFlag = AStoreUtil.GetElementValue(each, "linkFlag"),
                    BannerListId = AStoreUtil.GetElementValue(each, "bannerListId"),
                    BannerTitle = AStoreUtil.GetElementValue(each, "bannerTitle")
                });
            return banners;
        }

        /// <summary>
        ///     Product 파싱
        /// </summary>
        /// <param name="doc">Product 정보가 담긴 Xml Document</param>
        private IEnumerable<Product> ParsingProduct(XDocument doc)
        {
            // Lazy query over product elements at any depth. Every enumeration builds new Product
            // instances, so changes made to one enumeration's objects are not seen in the next.
            IEnumerable<Product> products = doc.Descendants("product").Select(each => new Product
                                                                                      {
                                                                                          ContentImgBig = AStoreUtil.GetElementValue(each, "contentImgBig"),
                                                                                          ContentImgSmall = AStoreUtil.GetElementValue(each, "contentImgSmall"),
                                                                                          EventType = AStoreUtil.GetElementValue(each, "eventType"),
                                                                                          ProductID = AStoreUtil.GetElementValue(each, "productId"),
                                                                                          ProductName = AStoreUtil.GetElementValue(each, "productName"),
                                                                                          ProductVersion = AStoreUtil.GetElementValue(each, "productVersion"),
                                                                                          ProductDesc = AStoreUtil.GetElementValue(each, "productDesc"),
                                                                                          RegisterDate = AStoreUtil.GetElementValue(each, "registerDate"),
                                                                                          AgeLimit = AStoreUtil.GetElementValue(each, "ageLimit"),
                                                                                          FileSize = AStoreUtil.GetElementValue(each, "fileSize"),
                                                                                          PlayType = AStoreUtil.GetElementValue(each, "playType"),
                                                                                          OSName = AStoreUtil.GetElementValue(each, "osName"),
                                                                                          CategoryID = AStoreUtil.GetElementValue(each, "categoryId"),
                                                                                          CategoryName = AStoreUtil.GetElementValue(each, "categoryName"),
                                                                                          SellerName = AStoreUtil.GetElementValue(each, "sellerName"),
                                                                                          SellerMedal = AStoreUtil.GetElementValue(each, "sellerMedal"),
                                                                                          NormalPrice = AStoreUtil.GetElementValue(each, "normalPrice"),
                                                                                          SellingPrice = AStoreUtil.GetElementValue(each, "sellingPrice"),
                                                                                          AverageRating = AStoreUtil.GetElementValue(each, "averageRating"),
                                                                                          AvailableYN = AStoreUtil.GetElementValue(each, "availableYn"),
                                                                                          AvailableDevice = AStoreUtil.GetElementValue(each, "availableDeviceGroup"),
                                                                                          FreeYN = AStoreUtil.GetElementValue(each, "freeYn"),
                                                                                          FreeTrialYN = AStoreUtil.GetElementValue(each, "freeTrialYn"),
                                                                                          WishListItemID = AStoreUtil.GetElementValue(each, "wishItemId", ""),
                                                                                          OsCertificationYN = AStoreUtil.GetElementValue(each, "osCertificationYn"),
                                                                                          Languages = AStoreUtil.GetElementValue(each, "languages"),
                                                                                          BuyYN = AStoreUtil.GetElementValue(each, "buyYn"),
                                                                                          EventYN = AStoreUtil.GetElementValue(each, "eventYn"),
                                                                                          ContentType = AStoreUtil.GetElementValue(each, "contentType"),
                                                                                          SellerUri = AStoreUtil.GetElementValue(each, "sellerUri"),
                                                                                          SellerId = AStoreUtil.GetElementValue(each, "sellerId"),
                                                                                          ApiVer = AStoreUtil.GetElementValue(each, "apiVer"),
                                                                                          ContentGradeImgUrl = AStoreUtil.GetElementValue(each, "contentGradeImgUrl")
                                                                                      });
            return products;
        }

        #endregion
    }
}
