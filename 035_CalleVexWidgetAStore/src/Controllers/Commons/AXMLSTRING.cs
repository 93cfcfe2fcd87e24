/*
 * Groups the string constants the store widget uses with its server: XML element names for
 * responses, parameter names for requests, code values for filters, sorting, purchase methods and
 * result codes, three-digit country codes, and fixed web addresses. Each nested class holds only
 * const fields, so their values are compiled into the code that uses them, and changing one means
 * rebuilding every caller. Many codes are zero-padded or numeric-looking strings and must be
 * compared as strings: "02" and "2" differ. Several names and values repeat across nested classes,
 * so the class chosen decides the meaning.
 */
namespace CalleVex.Widget.AStore.Controllers.Commons
{
    /// <summary>
    /// Has no instance members, so an instance carries nothing; the constants are reached through
    /// the nested class names, as in AXMLSTRING.ELEMENT.result.
    /// </summary>
    public sealed class AXMLSTRING
    {
        /// <summary>
        /// Store type values are lowercase, and string equality in C# is ordinal and case-sensitive
        /// by default, so "Paid" would not equal paid.
        /// </summary>
        public sealed class StoreType
        {
            public const string paid = "paid";
            public const string free = "free";
        }
        /// <summary>
        /// Purchase type codes are two-character strings with a leading zero; turning "04" into the
        /// number 4 loses the padding, so keep them as strings.
        /// </summary>
        public sealed class PurchaseType
        {
            public const string CreditCard = "00";
            public const string CyberCash = "04";
            public const string PrePaid = "05";
        }
    

        /// <summary>
        /// Paging defaults are strings, so they can be written as request values without
        /// conversion; int.Parse(PER_PAGE) gives 45 when a number is needed. GlobalNationCode is
        /// the letters "glb", not a digit code like those in GALSAREN.
        /// </summary>
        public sealed class DEFAULT
        {
            // API
            public const string PER_PAGE = "45";
            /// <summary>
            /// Each list type has its own page size: wish lists 10, wish controls 20, the general
            /// API list 45.
            /// </summary>
            public const string WISHLIST_PER_PAGE = "10";
            public const string WISHCONTROL_PER_PAGE = "20";

            // Deprecated
            public const string MYCOUPONLIST_PER_PAGE = "10";
            public const string QNALIST_PER_PAGE = "10";
            /// <summary>
            /// The default page number is "1", so the first page asked for by default is numbered
            /// one, not zero.
            /// </summary>
            public const string PAGE_NO = "1";

            // Common
            public const string GlobalNationCode = "glb";
        }



        /// <summary>
        /// Mobile Country Code
        /// </summary>
        public sealed class GALSAREN
        {
            // Arab
            public const string Egypt = "602";
            public const string Algeria = "603";
            public const string Morocco = "604";
            public const string Tunisia = "605";
            public const string Libya = "606";
            public const string Ghana = "620";
            public const string Nigeria = "621";
            public const string Kenya = "639";
            public const string Tanzania = "640";
            public const string SouthAfrica = "655";

            // CIS(-Baltic-Georgia)
            public const string Kazakhstan = "401";


            // EasternEurope
            //  Baltic
            public const string Lithuania = "246";
            public const string Latvia = "247";
            public const string Estonia = "248";


            // Gulf
            public const string Cyprus = "280";


            // India
            public const string India = "404";






            #region All countries based on GALSAREN
            /// <summary>
            /// Every code in GALSAREN is a three-character digit string, and no two fields share a
            /// value. The list is not in numeric order (Australia "505" follows Singapore "525"),
            /// so any lookup has to search rather than rely on order.
            /// </summary>
            public const string Pakistan = "410";
            public const string SriLanka = "413";
            public const string Myanmar = "414";
            public const string Lebanon = "415";
            public const string Jordan = "416";
            public const string Syria = "417";
            public const string Iraq = "418";
            public const string SaudiArabia = "420";
            public const string Palestine = "423";
            public const string Israel = "425";
            public const string Nepal = "429";
            public const string United_ArabEmirates = "430";
            public const string Iran = "432";
            public const string Uzbekistan = "434";
            public const string Japan = "440";
            public const string Korea = "450";
            public const string VietNam = "452";
            public const string HongKong = "454";
            public const string Cambodia = "456";
            public const string China = "460";
            public const string Taiwan = "466";
            public const string Bangladesh = "470";
            public const string Malaysia = "502";
            public const string Indonesia = "510";
            public const string Philippines = "515";
            public const string Thailand = "520";
            public const string Singapore = "525";
            public const string Australia = "505";
            public const string NewZealand = "530";
            public const string Greece = "202";
            public const string Netherlands = "204";
            public const string Belgium = "206";
            public const string France = "208";
            public const string Spain = "214";
            public const string Hungary = "216";
            public const string BosniaandHerzegovina = "218";
            public const string Croatia = "219";
            public const string Serbia = "220";
            public const string Italy = "222";
            public const string Romania = "226";
            public const string Switzerland = "228";
            public const string CzechRepublic = "230";
            public const string Slovakia = "231";
            public const string Austria = "232";
            public const string UnitedKingdom = "234";
            public const string Denmark = "238";
            public const string Sweden = "240";
            public const string Norway = "242";
            public const string Finland = "244";
            public const string Russian = "250";
            public const string Ukraine = "255";
            public const string Poland = "260";
            public const string Germany = "262";
            public const string Portugal = "268";
            public const string Ireland = "272";
            public const string Albania = "276";
            public const string Bulgaria = "284";
            public const string Turkey = "286";
            public const string Slovenia = "293";
            public const string RepublicofMacedonia = "294";
            public const string Montenegro = "297";
            public const string Canada = "302";
            public const string USA = "310";
            public const string PuertoRico = "330";
            public const string Mexico = "334";
            public const string Jamaica = "338";
            public const string Aruba = "363";
            public const string Dominica = "370";
            public const string TrinidadandTobago = "374";
            public const string Guatemala = "704";
            public const string ElSalvador = "706";
            public const string Honduras = "708";
            public const string Nicaragua = "710";
            public const string CostaRica = "712";
            public const string Panama = "714";
            public const string Peru = "716";
            public const string ArgentineRepublic = "722";
            public const string Brazil = "724";
            public const string Chile = "730";
            public const string Colombia = "732";
            public const string Venezuela = "734";
            public const string Ecuador = "740";
            public const string Paraguay = "744";
            public const string Uruguay = "748";
            /// <summary>
            /// GlobalStore is a digit string like the country codes, while DEFAULT.GlobalNationCode
            /// is "glb"; the two are different values in different formats and cannot stand in for
            /// each other.
            /// </summary>
            public const string GlobalStore = "998";
           
            #endregion
        }

        /// <summary>
        /// Absolute http addresses. PartnerDeveloperPage and InnovatorPage hold the same value but
        /// are separate constants, so editing one leaves the other unchanged.
        /// </summary>
        public sealed class WEBLINK
        {
            public const string SelectCountryPage = "http://www.store.example/common/selectCountry.as";
            public const string UserGuidePage = "http://www.store.example/about/onPc.as";
            public const string FaQPage = "http://www.store.example/faq/getfaqList.as";
            public const string NoticePage = "http://www.store.example/notice/getNoticeList.as";
            public const string OnlineSupportPage = "http://www.store.example/mypage/getQnaList.as";
            public const string PartnerDeveloperPage = "http://innovator.vendor.example";
            public const string MobileDevicePage = "http://www.vendor.example";
            public const string InnovatorPage = "http://innovator.vendor.example";
            public const string AppsTvPage = "http://tv.store.example";
            public const string PrivacyPolicyPage = "http://www.store.example/common/privacy.as";
            public const string TermsandConditionsPage = "http://www.store.example/common/term.as";
            public const string SiteMapPage = "http://www.store.example/common/sitemap.as";
            public const string BeComeaPartnerPage = "http://www.store.example/about/becomePartner.as";
            public const string WebsiteCredits = "http://www.store.example/common/Imprint.as";
        }


        /// <summary>
        ///     See all type
        /// </summary>
        public sealed class SeeAllType
        {
            /// <summary>
            /// These values are capitalised, unlike the lowercase StoreType values, and matching is
            /// case-sensitive.
            /// </summary>
            public const string New = "New";
            public const string Hot = "Hot";
        }

        /// <summary>
        ///     List filtering for sub category list.
        /// </summary>
        public sealed class ListFilteringType
        {
            /// <summary>
            /// Filter codes are zero-padded two-digit strings from "01" to "04". Free here is "02",
            /// while the free value in StoreType is the word "free"; the two classes are not
            /// interchangeable.
            /// </summary>
            public const string All = "01";
            public const string Free = "02";
            public const string Paid = "03";
            public const string RecentlyUpdated = "04";
        }

        /// <summary>
        ///     List Sorting for each categroy list.
        /// </summary>
        public sealed class ListSortingType
        {
            /// <summary>
            /// Sort codes start at "02"; this class has no "01", so "01" is not a sort code even
            /// though it is a valid filter code.
            /// </summary>
            public const string Alphabetical = "02";
            public const string Bestselling = "03";
            public const string PriceLowToHigh = "04";
            public const string ClosetMatching = "05";
            public const string MostRecent = "06";
            public const string RatingHighToLow = "07";
            public const string RecentlyPurchased = "08";
            /// <summary>
            /// RecentlyUpdated is "04" in ListFilteringType, while this similarly named sort value
            /// is "09"; filtering and sorting use separate code sets.
            /// </summary>
            public const string ReceltlyUpdated = "09";
        }

        /// <summary>
        ///     Display mode of a list. (ex, small, normal, big)
        /// </summary>
        public sealed class ListDisplayMode
        {
            /// <summary>
            /// The float literals 0f, 1f and 2f convert to double exactly, so comparing a double
            /// mode against these whole numbers with == gives an exact result.
            /// </summary>
            public const double Small = 0f;
            public const double Normal = 1f;
            public const double Big = 2f;
        }


        /// <summary>
        ///     XML Element List.
        /// </summary>
        public sealed class ELEMENT
        {
            // Common
            public const string result = "result";
            /// <summary>
            /// XML element names are case-sensitive, so each string must match the tag in the
            /// document character for character; the field name does not matter, only the value.
            /// </summary>
            public const string commonError = "commonError";
            public const string resultCode = "resultCode";
            public const string resultMsg = "resultMsg";
            public const string failCode = "failCode";
            public const string failMsg = "failMsg";
            public const string astoreWidgetVersion = "astoreWidgetVersion";

            public const string serviceCountryList = "serviceCountryList";
            public const string country = "country";
            public const string countryCode = "countryCode";
            public const string countryDomain = "countryDomain";
            public const string storeType = "storeType";

            public const string serviceLanguageList = "serviceLanguageList";
            public const string languageInfo = "languageInfo";
            public const string language = "language";

            public const string resName = "resName";
            public const string stringResource = "stringResource";
            public const string singleStringValue = "singleStringValue";

            /// <summary>
            ///     stringResource/dataResource element names.
            /// </summary>
            public const string dataResource = "dataResource";
            public const string iconResource = "iconResource";
            public const string sellerMedalIcon = "sellerMedalIcon";
            public const string couponIcon = "couponIcon";
            public const string qnaIcon = "qnaIcon";

            /// <summary>
            ///     sellerMedal element names 
            /// </summary>
            public const string isService = "isService";
            public const string isGlobalFree = "isGlobalFree";
            public const string currency = "currency";
            public const string currencyUnitPrecedes = "currencyUnitPrecedes";
            public const string gold = "gold";
            public const string silver = "silver";
            public const string bronze = "bronze";
            public const string partner = "partner";
            /// <summary>
            /// new is a C# keyword, so the field carries another identifier while its value stays
            /// "new".
            /// </summary>
            public const string _new_ = "new";


            public const string osCertificationIcon = "osCertificationIcon";
            public const string osIcon = "osIcon";

            public const string licenseUrl = "licenseUrl";
            public const string disclaimerVersion = "disclaimerVersion";

            public const string shopId = "shopId";
            public const string returnUri = "returnUri";
            public const string totalCount = "totalCount";
            public const string loginYn = "loginYn";
            public const string login = "login";
            public const string logOut = "logOut";
            public const string signUp = "signUp";            
            public const string memberProfile = "memberProfile";
            public const string issuePassword = "issuePassword";
            public const string findEmailList = "findEmailList";
            public const string findEmail = "findEmail";
            /// <summary>
            /// The field is lowercase id, but the element name is "Id" with a capital I; a query
            /// written with "id" would not match.
            /// </summary>
            public const string id = "Id";

            public const string pgUri = "pgUri";
            /// <summary>
            ///     memerProfile element names.
            /// </summary>
            public const string email = "email";
            public const string emailId = "emailId";
            public const string firstName = "firstName";
            public const string lastName = "lastName";
            public const string genderCode = "genderCode";
            public const string genderNumber = "genderNumber";
            public const string birthYear = "birthYear";
            public const string birthMonth = "birthMonth";
            public const string birthDate = "birthDate";
            public const string newsAgreementYn = "newsAgreementYn";
            public const string emailAgreement = "emailAgreement";
            public const string userId = "userId";

            /// <summary>
            ///     nationInfo
            /// </summary>
            public const string nationInfo = "nationalInfo";
            /// <summary>
            /// From nationInfo on, the field names say nation while the strings say national:
            /// nationList is "nationalList" and nationId is "nationalId". The string is what
            /// appears in the XML.
            /// </summary>
            public const string nationList = "nationalList";
            public const string continentList = "continentList";
            public const string continentInfo = "continentInfo";
            public const string continentName = "continentName";
            public const string nationId = "nationalId";
            public const string nationName = "nationalName";
            public const string nationUri = "nationalUri";
            /// <summary>
            /// Unlike the fields just above, currentNationId keeps nation in its string as well, so
            /// this one is not "currentNationalId".
            /// </summary>
            public const string currentNationId = "currentNationId";
            public const string countryId = "countryId";
            public const string countryName = "countryName";

            // Device Element Name
            public const string defaultDevice = "default";
            /// <summary>
            /// deviceList, device, deviceId and the other device names match their fields exactly;
            /// only defaultDevice differs, because its element name is the keyword default.
            /// </summary>
            public const string deviceList = "deviceList";
            public const string device = "device";
            public const string deviceId = "deviceId";
            public const string deviceName = "deviceName";
            public const string deviceGroup = "deviceGroup";
            public const string deviceGroupId = "deviceGroupId";
            public const string deviceGroupList = "deviceGroupList";
            public const string deviceImg = "deviceImg";
            public const string deviceCount = "deviceCount";

            // Bookmarked
            public const string imei = "imei";



            /// <summary>
            ///     category element names.
            /// </summary>
            public const string category = "category";
            public const string subCategory = "subCategory";
            public const string categoryId = "categoryId";
            public const string categoryName = "categoryName";
            public const string categorySpecialOpt = "categorySpecialOpt";
            public const string mainCategoryId = "mainCategoryId";
            public const string subCategoryId = "subCategoryId";
            public const string subCategoryName = "subCategoryName";
            public const string categoryCount = "categoryCount";
            public const string categoryList = "categoryList";

            /// <summary>
            ///     product element names.
            /// </summary>
            public const string product = "product";
            public const string productList = "productList";
            public const string productInfo = "productInfo";
            public const string productId = "productId";
            public const string appId = "appId";
            public const string version = "version";
            public const string productName = "productName";
            public const string sellerName = "sellerName";
            public const string sellerMedal = "sellerMedal";
            public const string normalPrice = "normalPrice";
            public const string sellingPrice = "sellingPrice";
            public const string fileSize = "fileSize";
            public const string installSize = "installSize";
            public const string contentImgSmall = "contentImgSmall";
            public const string contentImgBig = "contentImgBig";
            public const string availableYn = "availableYn";
            public const string availableDevice = "availableDevice";
            public const string productVersion = "productVersion";
            public const string eventType = "eventType";
            public const string discountInfo = "discountInfo";
            public const string productDesc = "productDesc";
            public const string registerDate = "registerDate";
            public const string ageLimit = "ageLimit";
            public const string playType = "playType";
            public const string osName = "osName";
            public const string freeTrialYn = "freeTrialYn";
            public const string osCertificationYn = "osCertificationYn";
            public const string languages = "languages";
            public const string eventYn = "eventYn";

            /// <summary>
            ///     product , content element names
            /// </summary>
            public const string contentType = "contentType";
            public const string contentImgfileNm = "contentImgfileNm";
            /// <summary>
            /// img1 to img4 and img1b to img4b are eight distinct names; the b suffix is part of
            /// the tag, so "img1b" never equals "img1".
            /// </summary>
            public const string img1 = "img1";
            public const string img2 = "img2";
            public const string img3 = "img3";
            public const string img4 = "img4";
            public const string img1b = "img1b";
            public const string img2b = "img2b";
            public const string img3b = "img3b";
            public const string img4b = "img4b";

            /// <summary>
            ///     comment element names.
            /// </summary>
            public const string commentInfo = "commentInfo";
            public const string commentList = "commentList";
            public const string averageRating = "averageRating";
            public const string myRating = "myRating";
            public const string ratingYn = "ratingYn";
            public const string name = "name";
            public const string date = "date";
            public const string comment = "comment";
            public const string commentId = "commentId";

            /// <summary>
            ///     validate whether one can write new commetn or not.
            /// </summary>
            public const string buttonAuthYn = "buttonAuthYn";

            /// <summary>
            ///     banner element names.
            /// </summary>
            public const string banner = "banner";
            public const string bannerImg = "bannerImg";
            public const string bannerLink = "bannerLink";
            public const string bannerDataUri = "bannerDataUri";
            public const string pageFlag = "pageFlag";
            public const string linkFlag = "linkFlag";

            /// <summary>
            ///     coupons element names.
            /// </summary>
            public const string couponList = "couponList";
            public const string couponInfo = "couponInfo";
            public const string couponIssuedSeq = "couponIssuedSeq";
            public const string newCouponYn = "newCouponYn";
            public const string couponId = "couponId";
            public const string couponName = "couponName";
            public const string couponType = "couponType";
            public const string couponIssueDate = "couponIssueDate";
            public const string issueDate = "issueDate";
            public const string newYn = "newYn";
            public const string discountType = "discountType";
            public const string discountRate = "discountRate";
            public const string discountPrice = "discountPrice";
            /// <summary>
            /// issueDate and couponIssueDate are separate elements, and so are expiredDate and
            /// expireDate, which differ by one letter; using the wrong constant reads a different
            /// tag.
            /// </summary>
            public const string expiredDate = "expiredDate";
            public const string expireDate = "expireDate";
            public const string discountYn = "discountYn";
            public const string freeYn = "freeYn";
            public const string ratePercent = "ratePercent";
            public const string availEndDate = "availEndDate";
            public const string eventExplain = "eventExplain";


            /// <summary>
            ///     purchase element.s
            /// </summary>
            public const string purchaseYn = "purchaseYn";
            public const string purchaseComplete = "purchaseComplete";
            public const string completeList = "completeList";
            public const string purchaseHistoryList = "purchaseHistoryList";

            /// <summary>
            ///     purchase
            /// </summary>
            public const string purchaseProduct = "purchaseProduct";
            public const string orderId = "orderId";
            public const string orderSeq = "orderSeq";
            public const string orderDate = "orderDate";
            /// <summary>
            /// downLoadUri here, with a capital L, and downUri in the download section below are
            /// different element names.
            /// </summary>
            public const string downLoadUri = "downLoadUri";
            public const string buyYn = "buyYn";
            public const string buyUri = "buyUri";
            public const string easyBuyYn = "easyBuyYn";

            /// <summary>
            ///     downloadinfo element
            /// </summary>
            public const string downList = "downList";
            public const string downInfo = "downInfo";
            public const string downUri = "downUri";
            public const string updateYn = "updateYn";
            public const string expireYn = "expireYn";
            public const string paymentMethod = "paymentMethod";
            public const string couponApplied = "couponApplied";
            public const string updateCount = "updateCount";
            public const string receiptInfo = "receiptInfo";


            /// <summary>
            ///     QnA element.
            /// </summary>
            public const string question = "question";
            public const string answer = "answer";
            public const string questionId = "questionId";
            public const string questionTitle = "questionTitle";
            public const string questionContent = "questionContent";
            public const string questionDate = "questionDate";
            public const string qaStatusCode = "qaStatusCode";
            public const string answerYn = "answerYn";
            public const string answerDate = "answerDate";
            public const string answerTitle = "answerTitle";
            public const string answerRegister = "answerRegister";
            public const string answerContent = "answerContent";

            
             /// <summary>
            ///     wishItemList & wishitem element names.
            /// </summary>
            public const string wishItemId = "wishItemId";

            public const string resetEasyBuySetting = "resetEasyBuySetting";

            /// <summary>
            ///     purchaseMethods element & element
            /// </summary>
            public const string purchaseMethodList = "purchaseMethodList"; 
            public const string purchaseMethodInfo = "purchaseMethodInfo";
            
            public const string purchaseMethodType = "purchaseMethodType";
            public const string purchaseMethodName = "purchaseMethodName";
            public const string purchaseMethodId = "purchaseMethodId";

            public const string paymentFlag = "paymentFlag";
            public const string webUri = "webUri";
            public const string balance = "balance";

            // Prepaid Card
            public const string cyberCashBalanceResponse = "cyberCashBalanceResponse";
            public const string ppcYn = "ppcYn";
            public const string cardCorpSeq = "cardCorpSeq";
            public const string ppcBalanceResponse = "ppcBalanceResponse";
            public const string checkPPCResponse = "checkPPCResponse";

            // easy PPC
            public const string hashCode = "hashCode";
        }


        /// <summary>
        ///     XML Element Value
        /// </summary>
        public sealed class VALUE
        {
            /// <summary>
            /// These are lowercase. bool.ToString() yields "True" and "False", so writing a bool
            /// directly would not equal these strings, while bool.Parse accepts either case.
            /// </summary>
            public const string _true_ = "true";
            public const string _false_ = "false";
            /// <summary>
            /// Both titles include the trailing period, so "Mr" without it does not match.
            /// </summary>
            public const string Mr = "Mr.";
            public const string Ms = "Ms.";
            /// <summary>
            /// Numbers held as strings: _10_ is "10", so comparing against an int needs parsing
            /// first, and "010" would not equal it as a string.
            /// </summary>
            public const string _0_ = "0";
            public const string _1_ = "1";
            public const string _2_ = "2";
            public const string _10_ = "10";
            public const string _20_ = "20";

            /// <summary>
            /// The verbatim @ prefix changes nothing here because these strings contain no
            /// backslashes or escapes; each value is exactly the characters between the quotes.
            /// </summary>
            public const string _DO_NOT_INPUT_APP_ID_ = @"nomr";
            public const string _DO_NOT_INPUT_ICON_PATH_ = @"no_icon";
            public const string _ZERO_IMEI_ = @"000000000000000";
        }


        /// <summary>
        /// Parameter names for outgoing requests. Several repeat an ELEMENT string (shopId,
        /// deviceId, productId, couponIssuedSeq), but they are separate constants, so changing one
        /// side leaves the other as it is.
        /// </summary>
        public sealed class REQUEST
        {
            /// <summary>
            ///     List test.
            /// </summary>
            public const string perPage = "perPage";
            public const string pageNo = "pageNo";
            public const string status = "status";
            /// <summary>
            /// sortby is all lowercase, unlike the camelCase names around it; keep its exact
            /// casing.
            /// </summary>
            public const string sortby = "sortby";


            /// <summary>
            ///     sign up element names.
            /// </summary>
            public const string userId = "userId";
            /// <summary>
            /// userId, email and Id are three separate parameter names; Id begins with a capital
            /// letter, the same string as ELEMENT.id.
            /// </summary>
            public const string email = "email";
            public const string Id = "Id";
            public const string password = "password";
            public const string repassword = "repassword";
            public const string newPassword = "newPassword";
            public const string currentPassword= "currentPassword";

            /// <summary>
            ///     memberProfile element names.
            /// </summary>
            public const string firstName = "firstName";
            public const string lastName = "lastName";
            /// <summary>
            /// year, month and days are names distinct from birthYear, birthMonth and birthDate;
            /// days is plural while the others are singular.
            /// </summary>
            public const string year = "year";
            public const string month = "month";
            public const string days = "days";
            public const string birthYear = "birthYear";
            public const string birthMonth = "birthMonth";
            public const string birthDate = "birthDate";
            public const string genderCode = "genderCode";
            public const string emailAgreement = "emailAgreement";

            /// <summary>
            ///     deive element names.
            /// </summary>
            public const string shopId = "shopId"; 
            public const string deviceId = "deviceId";
            public const string deviceName = "deviceName";
            public const string imei = "imei";

            public const string productId = "productId";
            public const string categoryId = "categoryId";

            /// <summary>
            ///     Coupon Element Names
            /// </summary>
            public const string couponId = "couponId"; // number
            public const string voucherNum = "voucherNum"; // string
            public const string issueDate = "issueDate";
            public const string couponIssuedSeq = "couponIssuedSeq";

            /// <summary>
            ///     Purchase Element Names.
            /// </summary>
            public const string orderId = "orderId";
            /// <summary>
            /// The Yn suffix is part of each name, so freeTrialDownYn and buyYn must be written
            /// exactly as shown.
            /// </summary>
            public const string freeTrialDownYn = "freeTrialDownYn";
            public const string buyYn = "buyYn";
            public const string totalAmount = "totalAmount";
            public const string guid = "guid";
            public const string easyBuySettlement = "easyBuySettlement";
            public const string isCompatible = "isCompatible";

            /// <summary>
            ///     Additional Info Element Names.
            /// </summary>
            public const string galsaren = "galsaren";
            public const string mnc = "mnc";
            public const string csc = "csc";

            /// <summary>
            ///     Search Request Element Name.
            /// </summary>
            public const string keyword = "keyword";

            /// <summary>
            ///     WishList Request Element Name.
            /// </summary>
            public const string wishItemId = "wishItemId";

            /// <summary>
            ///     Q&A Request Element Names.
            /// </summary>
            public const string qnaId = "qnaId";
            public const string qnaSubject = "qnaSubject";
            public const string qnaContent = "qnaContent";

            /// <summary>
            /// Comment Request Element Names.
            /// </summary>
            public const string commentId = "commentId";
            public const string commentText = "commentText";
            public const string rating = "rating";

            /// <summary>
            ///     paymentType Reqeust Element Names.
            /// </summary>
            public const string paymentTypeId = "paymentTypeId";
            /// <summary>
            /// Prepaid cash and card parameters use short forms (Pw, Num, Corp); cardCorpSeq has
            /// the same string as ELEMENT.cardCorpSeq.
            /// </summary>
            public const string cashId = "cashId";
            public const string cashPw = "cashPw";
            public const string cardNum = "cardNum";
            public const string cardPw = "cardPw";
            public const string cardPrice = "cardPrice";
            public const string cardCorpSeq = "cardCorpSeq";
        }

        /// <summary>
        ///     XML ResultCode
        /// </summary>
        public sealed class RESULTCODE
        {
            /// <summary>
            /// OK is "0" and ERROR is "1". Result codes are strings, so "00" or " 0" would not
            /// equal OK.
            /// </summary>
            public const string OK = @"0";
            public const string ERROR = @"1";
            /// <summary>
            /// Session_Disconnected is "100", the same string as ResultCodeCyberCash.WrongIdOrPw;
            /// the string alone cannot tell the two apart.
            /// </summary>
            public const string Session_Disconnected = "100";
            /// <summary>
            /// WRONG_XML is the four-digit "9999", longer than every other RESULTCODE value.
            /// </summary>
            public const string WRONG_XML = @"9999";
            public const string LOGIN_OSP = @"17";
            public const string LOGIN_ODC = @"18";
            public const string LOGIN_OTHER_STORE = @"20";
            public const string LOGIN_SELLER = @"22"; // CRm. Additional

            // Wish
            public const string WISHLIST_ALREADY_EXIST = @"2";
            /// <summary>
            /// COMMENT_PROHIBIT_WORD has the same value as ERROR, "1", so a resultCode of "1"
            /// equals both constants.
            /// </summary>
            public const string COMMENT_PROHIBIT_WORD = @"1";
        }

        /// <summary>
        /// ResultCode of CyberCash
        /// </summary>
        public sealed class ResultCodeCyberCash
        {
            /// <summary>
            /// CyberCash codes are "100", "200" and "300"; only "100" also appears among the
            /// RESULTCODE values.
            /// </summary>
            public const string WrongIdOrPw = "100";
            public const string NotEnoughBalance = "200";
            public const string NotExistID = "300";
        }


        /// <summary>
        /// ResultCode of PPC
        /// </summary>
        public sealed class ResultCodePPC
        {
            /// <summary>
            /// PPC codes are four-digit strings starting with "55", and none of them equals a
            /// RESULTCODE or CyberCash value.
            /// </summary>
            public const string RegisterFailed = "5510";
            public const string WrongCardPassword = "5511";
            public const string WrongCardCorpSeq = "5512";
            public const string WrongCardNumber = "5513";
            public const string WrongCardValue = "5514";
            public const string AlreadyRegistered = "5515";
            public const string NotEnoughBalance = "5521";
            public const string WrongCardInfo = "5522";
        }

        public sealed class COOKIEKEY
        {
            /// <summary>
            /// Cookie name spelled exactly as the key; a change in case makes it a different key.
            /// </summary>
            public const string passConnectPhonePopup = "passConnectPhonePopup";
        }

        public class PLATFORM
        {
            /// <summary>
            /// Platform names are stored as display strings with mixed casing: "BADA" and "LIMO"
            /// are uppercase, "Symbian" is not, and "Windows Mobile" contains a space.
            /// </summary>
            public const string wm = "Windows Mobile";
            public const string symbian = "Symbian";
            public const string bada = "BADA";
            public const string limo = "LIMO";
        }

        public class MYDOWNLOADS
        {
            /// <summary>
            /// "Has Updated" contains a space and capitals, so matching needs the exact string.
            /// </summary>
            public const string hasUpdate = "Has Updated";
        }
        public class OpenApiVersion
        {
            /// <summary>
            /// Versions are dotted strings, and ordinal string order is not numeric order: "1.10.0"
            /// would sort before "1.2.0". Ordering them needs parsing, for example new
            /// Version("1.5.0") &gt; new Version("1.2.0").
            /// </summary>
            public const string VER_1_0_0 = "1.0.0";
            public const string VER_1_0_2 = "1.0.2";
            public const string VER_1_1_0 = "1.1.0";
            public const string VER_1_2_0 = "1.2.0";
            public const string VER_1_5_0 = "1.5.0";
            public const string VER_2_0_0 = "2.0.0";
        }
    }
}
