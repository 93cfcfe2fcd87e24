/*
 * Defines the fixed text the store plugin shares across its code: XML element and request
 * parameter names, result and error codes, enumerations written as short strings, web page
 * addresses with format placeholders, local database column names, file extensions and packed
 * image paths. Every type here is nested inside AXMLSTRING and holds only public const fields, so
 * nothing in this file runs; other code compares incoming text with these values or builds
 * outgoing text from them. A const value is copied into each calling assembly when that assembly
 * is compiled, so changing a value here reaches callers only once they are rebuilt. Most codes are
 * strings rather than numbers, so every match is an exact text comparison in which leading zeros,
 * letter case and every character count.
 */
using System;
namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Outer container for every constant group in the file. Each group sits inside its braces, so
    /// code outside the class reaches a value through two names, for example
    /// AXMLSTRING.ELEMENT.productId. Being sealed, it cannot be used as a base class. Its public
    /// nested classes are still reachable from anywhere through the outer name.
    /// </summary>
    public sealed class AXMLSTRING
    {
        /// <summary>
        /// Both values are lowercase, so an ordinal comparison with "Paid" or "FREE" fails. Text
        /// from another source must arrive in this case, or be compared with
        /// StringComparison.OrdinalIgnoreCase.
        /// </summary>
        public sealed class StoreType
        {
            public const string paid = "paid";
            public const string free = "free";
        }
        /// <summary>
        /// Two-digit codes with a leading zero. "04" and "4" are different strings, so a code that
        /// passes through int.Parse and back to text comes out as "4" and no longer equals
        /// CyberCash. The values jump from "00" to "04", and no constant holds "01" to "03".
        /// </summary>
        public sealed class PurchaseType
        {
            public const string CreditCard = "00";
            public const string CyberCash = "04";
            public const string PrePaid = "05";
        }
        /// <summary>
        /// Fallback values. _CULTURE_CODE_ is written in lowercase, but CultureInfo looks up
        /// culture names without regard to case, so "en-gb" gives the same culture as "en-GB".
        /// </summary>
        public sealed class DEFAULT
        {
            /// <summary>
            /// Held as a string, not an int. Paging code that does arithmetic must parse it first:
            /// int.Parse(PAGE_NO) + 1 gives 2, while PAGE_NO + 1 concatenates and gives "11".
            /// </summary>
            public const string PAGE_NO = "1";
            /// <summary>
            /// These three nation codes are three-letter lowercase words. GALSAREN uses digit
            /// strings instead, so a value from one set never equals a value from the other.
            /// </summary>
            public const string _GLOBAL_NATION_CODE_ = "glb";
            public const string _PAN_LATIN_NATION_CODE_ = "gpl";
            public const string _ISU_NATION_CODE_ = "isu";
            public const string _CULTURE_CODE_ = "en-gb";
            public const string _SMART_REASON_ = "1";
        }
        /// <summary>
        /// Maps country names to digit strings, most of them three characters long. No two members
        /// share a value, so a lookup by value finds at most one name. Declaration order is not
        /// numeric order: Mongolia's "428" comes after Singapore's "525". The members are
        /// compile-time constants, so code that needs a list of them must build it, for example
        /// through reflection.
        /// </summary>
        public sealed class GALSAREN
        {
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
            public const string Kazakhstan = "401";
            public const string India = "404";
            public const string Pakistan = "410";
            public const string SriLanka = "413";
            public const string Myanmar = "414";
            public const string Lebanon = "415";
            public const string Jordan = "416";
            public const string Syria = "417";
            public const string Iraq = "418";
            public const string Kuwait = "419";
            public const string SaudiArabia = "420";
            public const string Palestine = "423";
            public const string Israel = "425";
            public const string Katar = "427";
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
            public const string Mongolia = "428";
            public const string KrygyzRepublic = "437";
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
            public const string Lithuania = "246";
            public const string Latvia = "247";
            public const string Estonia = "248";
            public const string Russian = "250";
            public const string Ukraine = "255";
            public const string Belarus = "257";
            public const string Poland = "260";
            public const string Germany = "262";
            public const string Portugal = "268";
            public const string Ireland = "272";
            public const string Albania = "276";
            public const string Malta = "278";
            public const string Bulgaria = "284";
            public const string Turkey = "286";
            public const string Slovenia = "293";
            public const string RepublicofMacedonia = "294";
            public const string Montenegro = "297";
            public const string Cyprus = "280";
            public const string Luxembourg = "270";
            /// <summary>
            /// Kosovo's value has five digits where the rest have three. Code that assumes a fixed
            /// width, such as Substring(0, 3), would cut it to "100", and a width check of three
            /// would reject it.
            /// </summary>
            public const string Kosovo = "10001";
            public const string Monaco = "212";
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
            public const string Bolivia = "736";
            public const string Ecuador = "740";
            public const string Paraguay = "744";
            public const string Uruguay = "748";
            /// <summary>
            /// Neither of these two values names a country. "000" must stay text: int.Parse("000")
            /// gives 0, and 0.ToString() gives "0", which no longer equals AllStore.
            /// </summary>
            public const string GlobalStore = "998";
            public const string AllStore = "000";
        }
        /// <summary>
        /// Page addresses. A member containing {0} or {1} is a composite format string meant for
        /// string.Format, and a member without braces is used as it stands. If string.Format gets
        /// fewer arguments than the highest placeholder index needs, it throws FormatException.
        /// Extra arguments are ignored.
        /// </summary>
        public sealed class WEBLINK
        {
            public const string SelectCountryPage = "http://www.store.example/common/selectCountry.as";
            public const string UserGuidePage = "http://www.store.example/about/onPc.as";
            public const string FaQPage = "http://www.store.example/faq/getfaqList.as";
            public const string NoticePage = "http://www.store.example/notice/getNoticeList.as";
            public const string OnlineSupportPage = "http://www.store.example/mypage/getQnaList.as";
            public const string PartnerDeveloperPage = "http://partners.vendor.example";
            public const string MobileDevicePage = "http://www.vendor.example";
            public const string DeveloperQuavilorPage = "http://developer.vendor.example";
            public const string AppsTvPage = "http://tv.store.example";
            public const string PrivacyTreatQuavilorAccountPage = "http://static.legal.example/contents/legal/kor/kor/pp.txt";
            public const string PrivacyProcessQuavilorAccountPage = "http://static.legal.example/contents/legal/kor/kor/pdp.txt";
            public const string PrivacyPolicyPDU = "http://static.legal.example/contents/legal/kor/kor/pdu.txt";
            public const string SiteMapPage = "http://www.store.example/common/sitemap.as";
            public const string BeComeaPartnerPage = "http://www.store.example/about/becomePartner.as";
            public const string WebsiteCredits = "http://www.store.example/common/Imprint.as";
            public const string SupportedDevicePage = "http://www.store.example/about/onPhone.as";
            /// <summary>
            /// The value ends in a slash, so it works as a base: appending a relative name such as
            /// "terms.txt" leaves exactly one slash between the folder and the file.
            /// </summary>
            public const string PrivacyPolicyAndTermsCondition = "http://static.legal.example/contents/legal/";
            public const string TOIWebSite = "http://www.ftc.go.kr/info/bizinfo/communicationView.jsp?apv_perm_no=2000374001130200515&area1=&area2=&currpage=1&searchKey=04&searchVal=1248100998&stdate=&enddate=\r\n";
            /// <summary>
            /// The {0} placeholder is the last path segment. Formatting with an id of "abc" ends
            /// the address with "/videos/abc". An id containing a slash would add path segments.
            /// </summary>
            public const string YoutubeDataUrl = "http://gdata.youtube.com/feeds/api/videos/{0}";
            /// <summary>
            /// Here {0} fills the t query value and {1} fills u. TwitterLinkUrl below takes the
            /// same order, text first and then the address. string.Format does no escaping, so text
            /// containing '&amp;', '=' or spaces must be escaped first, for example with
            /// Uri.EscapeDataString. Otherwise the query splits into extra parameters.
            /// </summary>
            public const string FaceBookLinkUrl = "http://www.facebook.com/sharer.php?t={0}&u={1}";
            public const string TwitterLinkUrl = "http://twitter.com/intent/tweet?text={0}&url={1}";
            public const string GlobalYoutubeDataUrl = "http://www.youtube.com/storechannel";
            public const string GlobalFaceBookLinkUrl = "http://www.facebook.com/storechannel";
            public const string GlobalTwitterLinkUrl = "http://www.twitter.com/storechannel";
            /// <summary>
            /// One placeholder for the product id. Formatting with "42" ends the query with
            /// "productId=42". CompatibleOsUrl below uses the same path with no query.
            /// </summary>
            public const string WebDetailUrl = "http://www.store.example/topApps/topAppsDetail.as?productId={0}";
            /// <summary>
            /// The {0} placeholder becomes the value of the k query parameter, so it needs the same
            /// escaping as any other query value.
            /// </summary>
            public const string ShorteningUrl = "http://store.example/t.as?k={0}";
            public const string ReportProblemUrl = "http://www.store.example/mypage/myDownloadsReport.as";
            public const string QuavilorAppsUrl = "http://www.store.example";
            public const string CompatibleOsUrl = "http://www.store.example/topApps/topAppsDetail.as";
            public const string QRCodeLinkUrl = "http://www.store.example/topApps/topAppsDetail.as?productId={0}&storeapp://ProductDetail/{1}";
            public const string KorMicroBillingTcUrl = "http://web.teledit.com/Danal/Notice/help/vendor/yak.html";
            public const string TopFreeAppsUrl = "http://www.store.example/topApps/topFreeList.as";
            public const string RSSFeedUrl = "http://www.store.example/topApps/rssMain.as";
            public const string CnRSSFeedUrl = "http://cn.store.example/topApps/rssMain.as";
            /// <summary>
            /// Here {0} fills the isChn parameter and {1} fills _common_country. The other
            /// parameters are fixed in the text.
            /// </summary>
            public const string SupportMainUrl = "http://help.vendor.example/csweb/auth/gosupport.do?serviceCd=apps&targetUrl=/faq/searchFaq.do&chnlCd=web&isChn={0}&_common_country={1}";
            public const string MembershipPpUrl = "https://account.vendor.example/membership/pp";
            public const string MembershipPdpUrl = "https://account.vendor.example/membership/pdp";
            public const string MembershipTermUrl = "https://account.vendor.example/membership/terms";
            public const string AccountWebUrl = "https://account.vendor.example/membership/service/getServieInfoList.do";
            /// <summary>
            /// One placeholder, for the emailID parameter. COUNTRY_CODE and channelCD are fixed. An
            /// address containing '@' or '+' should be escaped before formatting, or '+' may be
            /// read as a space.
            /// </summary>
            public const string NameCheckUrl = "http://apps.vendor.example/mercury/nice/selectNice.as?COUNTRY_CODE=KOR&emailID={0}&channelCD=1";
        }
        /// <summary>
        /// Lowercase keys, one for each named page. Several members carry a different word from
        /// their value, such as GLOBALTWITTER holding "twitter". Searching the source for the key
        /// text will not find the member name, so look up by constant.
        /// </summary>
        public sealed class SITE_FLAG
        {
            public const string USERGUIDE = "userguide";
            public const string FAQ = "faq";
            public const string NOTICE = "notice";
            public const string ONLINESUPPORT = "onlinesupport";
            public const string PARTNERDEVELOPER = "partnerdeveloper";
            public const string QUAVILORMOBILEDEVICES = "quavilormobiledevices";
            public const string DEVELOPERQUAVILOR = "developerquavilor";
            public const string QUAVILORAPPSTV = "quavilorappstv";
            public const string PRIVACYPOLICY = "privacypolicy";
            public const string TERMSANDCONDITIONS = "termsandconditions";
            public const string SITEMAP = "sitemap";
            public const string BECOMEAPARTNER = "becomeapartner";
            public const string WEBSITECREDITS = "websitecredits";
            public const string GLOBALTWITTER = "twitter";
            public const string GLOBALFACEBOOK = "facebook";
            public const string GLOBALYOUTUBE = "youtube";
            public const string PRIVACYTREATMENT = "privacytreatment";
            public const string PRIVACYPROCESS = "privacyprocess";
            public const string EMAILSUBSCRIPTION = "emailsubscription";
            public const string TOI = "toi";
            public const string SUPPORTMAIN = "supportmain";
            public const string MEMBERSHIPPP = "membershippp";
            public const string MEMBERSHIPPDP = "membershippdp";
            public const string MEMBERSHIPTERM = "membershipterm";
        }
        /// <summary>
        /// Mixed-case values, compared with case sensitivity under ordinal rules: "topfree" does
        /// not equal TopFree.
        /// </summary>
        public sealed class SeeAllType
        {
            public const string New = "New";
            public const string Hot = "Hot";
            public const string TopFree = "TopFree";
            public const string TopPaid = "TopPaid";
            public const string BannerProductList = "BannerProductPist";
            public const string AppsForMe = "AppsForMe";
            public const string Cool = "Cool";
        }
        /// <summary>
        /// An int, unlike almost all the strings here, so it compares with == against numeric
        /// results. Its value is negative, which keeps it apart from any count or index, since
        /// those start at zero.
        /// </summary>
        public sealed class ReturnRequestID
        {
            public const int RequestFail = -1;
        }
        /// <summary>
        /// Two-digit codes from "01" to "04", each with a leading zero. Like PurchaseType, they
        /// must stay text to keep that zero.
        /// </summary>
        public sealed class Notifiaction
        {
            public const string NormalNotification        = "01";
            public const string ProductPromotion          = "02";
            public const string ProductListPromotion      = "03";
            public const string ProductWebPromtion        = "04";
        }
        /// <summary>
        /// Codes run without a gap from "01" to "06". A value outside that range matches none of
        /// them.
        /// </summary>
        public sealed class ListFilteringType
        {
            public const string All = "01";
            public const string Free = "02";
            public const string Paid = "03";
            public const string RecentlyUpdated = "04";
            public const string TnB = "05";
            public const string Rental = "06";
        }
        /// <summary>
        /// Sorting codes start at "02". No member holds "01".
        /// </summary>
        public sealed class ListSortingType
        {
            public const string Alphabetical = "02";
            public const string Bestselling = "03";
            public const string PriceLowToHigh = "04";
            public const string ClosetMatching = "05";
            public const string MostRecent = "06";
            public const string RatingHighToLow = "07";
            public const string RecentlyPurchased = "08";
            public const string ReceltlyUpdated = "09";
            public const string BestMatch = "08";
        }
        /// <summary>
        /// Unlike the rest of the file, these are double constants. They can be assigned where a
        /// double is expected with no cast. Because 0, 1 and 2 are exactly representable in binary
        /// floating point, == comparisons against them are exact.
        /// </summary>
        public sealed class ListDisplayMode
        {
            public const double Small = 0;
            public const double Normal = 1;
            public const double Big = 2;
        }
        /// <summary>
        /// Single-digit text codes. ELEMENT.pgType and REQUEST.pgType share the text "pgType", but
        /// they are separate constants, so changing one leaves the other unchanged.
        /// </summary>
        public sealed class PGType
        {
            public const string PAGO = "0";
            public const string RBS = "1";
        }
        /// <summary>
        /// Names for XML elements. XML names are case-sensitive, so each value must match the
        /// server's spelling exactly, including capitals as in "Id" and "IsSNS". A member's
        /// identifier and its value usually match, but not always, as the entries below show.
        /// </summary>
        public sealed class ELEMENT
        {
            public const string emergencyTime = "emergencyTime";
            public const string timeServerUrl = "timeServerUrl";
            public const string startTime = "startTime";
            public const string endTime = "endTime";
            public const string result = "result";
            public const string commonError = "commonError";
            public const string response = "response";
            public const string resultCode = "resultCode";
            public const string resultMsg = "resultMsg";
            public const string failCode = "failCode";
            public const string failMsg = "failMsg";
            public const string statusCode = "statusCode";
            public const string danalCode = "danalCode";
            public const string astoreWidgetVersion 	= "astoreWidgetVersion";
            public const string astoreWidgetVersionKR 	= "astoreWidgetVersionKR";
            public const string serviceCountryList 		= "serviceCountryList";
            public const string country 				= "country";
            public const string astoreSdkVersion        = "astoreSdkVersion";
            public const string astorePluginVersion 	= "astorePluginVersion";
            public const string countryCode 			= "countryCode";
            public const string countryDomain 			= "countryDomain";
            public const string storeType				= "storeType";
            public const string serviceLanguageList 	= "serviceLanguageList";
            public const string languageInfo 			= "languageInfo";
            public const string language 				= "language";
            public const string resName 				= "resName";
            public const string stringResource 			= "stringResource";
            public const string singleStringValue 		= "singleStringValue";
            public const string dataResource 			= "dataResource";
            public const string iconResource 			= "iconResource";
            public const string sellerMedalIcon 		= "sellerMedalIcon";
            public const string couponIcon 				= "couponIcon";
            public const string qnaIcon 				= "qnaIcon";
            public const string osCertificationIcon     = "osCertificationIcon";
            public const string isService 				= "isService";
            public const string isGlobalFree 			= "isGlobalFree";
            public const string currency 				= "currency";
            public const string currencyUnitPrecedes 	= "currencyUnitPrecedes";
            public const string gold 					= "gold";
            public const string silver 					= "silver";
            public const string bronze 					= "bronze";
            public const string partner 				= "partner";
            /// <summary>
            /// "new" is a C# keyword and can't be a plain identifier, so the member carries
            /// underscores. Only the value "new" is matched against the document.
            /// </summary>
            public const string _new_ 					= "new";
            public const string osIcon 					= "osIcon";
            public const string licenseUrl 			    = "licenseUrl";
            public const string disclaimerVersion 	    = "disclaimerVersion";
            public const string minPrice                = "minPrice";
            public const string maxPrice                = "maxPrice";
            public const string freeLoc                 = "freeLoc";
            public const string IsSNS                   = "IsSNS";
            public const string shopId 				    = "shopId";
            public const string returnUri 				= "returnUri";
            public const string totalCount 				= "totalCount";
            public const string loginYn 				= "loginYn";
            public const string digitGroupingSymbol     = "digitGroupingSymbol";
            public const string decimalSymbol           = "decimalSymbol";
            public const string unitForMinPayment       = "unitForMinPayment";
            public const string roundOff                = "roundOff";
            public const string login 					= "login";
            public const string logOut 					= "logOut";
            public const string signUp 					= "signUp";
            public const string signUpSfc 				= "signUpSfc";
            public const string memberProfile 			= "memberProfile";
            public const string issuePassword 			= "issuePassword";
            public const string findEmailList 			= "findEmailList";
            public const string findEmail 				= "findEmail";
            public const string id 						= "Id";
            public const string pgUri 					= "pgUri";
            public const string pgUri2 					= "pgUri2";
            public const string email 					= "email";
            public const string emailId                 = "emailId";
            public const string firstName 				= "firstName";
            public const string lastName 				= "lastName";
            public const string genderCode 				= "genderCode";
            public const string genderNumber            = "genderNumber";
            public const string birthYear 				= "birthYear";
            public const string birthMonth 				= "birthMonth";
            public const string birthDate 				= "birthDate";
            public const string newsAgreementYn         = "newsAgreementYn";
            public const string emailAgreement 			= "emailAgreement";
            public const string userId                  = "userId";

            /// <summary>
            /// The members in this group say "nation", but their values say "national": nationInfo
            /// holds "nationalInfo". Searching for the element text finds these members, not
            /// members of that spelling.
            /// </summary>
            public const string nationInfo 				= "nationalInfo";
            public const string nationList 				= "nationalList";
            public const string continentList 			= "continentList";
            public const string continentInfo 			= "continentInfo";
            public const string continentName 			= "continentName";
            public const string nationId 				= "nationalId";
            public const string nationName 				= "nationalName";
            public const string nationUri 				= "nationalUri";
            public const string currentNationId         = "currentNationId";
            public const string countryId               = "countryId";
            public const string countryName             = "countryName";

            /// <summary>
            /// "default" is a C# keyword, so the member takes another name. Its value is still the
            /// bare word "default".
            /// </summary>
            public const string defaultDevice 			= "default";
            public const string deviceList 				= "deviceList";
            public const string device 					= "device";
            public const string deviceId 				= "deviceId";
            public const string deviceName 				= "deviceName";
            public const string deviceGroup 			= "deviceGroup";
            public const string deviceGroupId 			= "deviceGroupId";
            public const string deviceGroupList 		= "deviceGroupList";
            public const string deviceImg 				= "deviceImg";
            public const string deviceCount 			= "deviceCount";
            public const string imei 					= "imei";
            public const string isTestDevice 			= "isTestDevice";
            public const string deviceType              = "deviceType";

            public const string category 				= "category";
            public const string subCategory 			= "subCategory";
            public const string categoryId 				= "categoryId";
            public const string categoryName 			= "categoryName";
            /// <summary>
            /// The trailing 2 is part of the element name itself, so "categoryId2" is a separate
            /// element from "categoryId" and needs its own lookup.
            /// </summary>
            public const string categoryId2             = "categoryId2";
            public const string categoryName2           = "categoryName2";
            public const string categorySpecialOpt      = "categorySpecialOpt";
            public const string mainCategoryId 			= "mainCategoryId";
            public const string subCategoryId 			= "subCategoryId";
            public const string subCategoryName 		= "subCategoryName";
            public const string categoryCount           = "categoryCount";
            public const string categoryList 			= "categoryList";

            public const string product 				= "product";
            public const string productList 			= "productList";
            public const string productInfo 			= "productInfo";
            public const string prodInfo                = "prodInfo";
            public const string prodInfoList            = "prodInfoList";

            public const string productId 				= "productId";
            public const string appId 				    = "appId";
            public const string version 				= "version";
            public const string productName 			= "productName";
            public const string sellerName              = "sellerName";
            public const string sellerMedal 			= "sellerMedal";
            public const string normalPrice 			= "normalPrice";
            public const string sellingPrice 			= "sellingPrice";
            public const string fileSize 				= "fileSize";
            public const string fileSize2               = "fileSize2";
            public const string installSize             = "installSize";
            public const string contentImgSmall 		= "contentImgSmall";
            public const string contentImgBig 			= "contentImgBig";
            public const string availableYn 			= "availableYn";
            public const string availableDevice 		= "availableDevice";
            public const string availableDeviceGroup    = "availableDeviceGroup";
            public const string productVersion 			= "productVersion";
            public const string eventType 				= "eventType";
            public const string discountInfo            = "discountInfo";
            public const string isTheme                 = "isTheme";

            public const string seller 					= "seller";
            public const string sellerUri 				= "sellerUri";
            public const string sellerId 				= "sellerId";
            public const string sellerTradeName 		= "sellerTradeName";
            public const string representation 			= "representation";
            public const string sellerEmail 			= "sellerEmail";
            public const string sellerRegisterNum 		= "sellerRegisterNum";
            public const string reportNum 				= "reportNum";
            public const string sellerNum 				= "sellerNum";
            public const string sellerLocation 			= "sellerLocation";
            public const string sellerDesc              = "sellerDesc";
            public const string sellerSiteUrl           = "sellerSiteUrl";
            public const string sellerCsSiteUrl         = "sellerCsSiteUrl";
            public const string sellerImg               = "sellerImg";
            public const string sellerImgTheme          = "sellerImgTheme";

            public const string productDesc 			= "productDesc";
            public const string description 			= "description";
            public const string updateLog 				= "updateLog";
            public const string registerDate 			= "registerDate";
            public const string ageLimit 				= "ageLimit";
            public const string playType 				= "playType";
            public const string osName 					= "osName";
            public const string freeTrialYn 			= "freeTrialYn";
            public const string osCertificationYn 		= "osCertificationYn";
            public const string languages 				= "languages";
            public const string eventYn 				= "eventYn";
            public const string contentType 			= "contentType";
            public const string contentImgfileNm 		= "contentImgfileNm";
            public const string guid 					= "guid";
            /// <summary>
            /// Image slots are a fixed set of four, plus four "b" variants. Reading a fifth image
            /// would need a new constant, because nothing here builds the names from a number.
            /// </summary>
            public const string img1 					= "img1";
            public const string img2 					= "img2";
            public const string img3 					= "img3";
            public const string img4 					= "img4";
            public const string img1b 					= "img1b";
            public const string img2b 					= "img2b";
            public const string img3b 					= "img3b";
            public const string img4b 					= "img4b";
            public const string restrictedAge           = "restrictedAge";
            /// <summary>
            /// Movie slots are likewise fixed at four.
            /// </summary>
            public const string movie1 					= "movie1";
            public const string movie2 					= "movie2";
            public const string movie3 					= "movie3";
            public const string movie4 					= "movie4";

            public const string commentInfo 			= "commentInfo";
            public const string commentList 			= "commentList";
            public const string averageRating 			= "averageRating";
            public const string myRating 				= "myRating";
            public const string ratingYn                = "ratingYn";
            public const string name 					= "name";
            public const string date 					= "date";
            public const string comment 				= "comment";
            public const string commentId 				= "commentId";
            public const string buttonAuthYn 			= "buttonAuthYn";

            public const string banner 					= "banner";
            public const string bannerImg 				= "bannerImg";
            public const string bannerImgBig 			= "bannerImgBig";
            public const string bannerLink 				= "bannerLink";
            public const string bannerDataUri 			= "bannerDataUri";
            public const string pageFlag                = "pageFlag";
            public const string linkFlag                = "linkFlag";

            public const string bannerListId            = "bannerListId";
            public const string bannerTitle             = "bannerTitle";

            public const string promotionTitle          = "promotionTitle";

            public const string couponList              = "couponList";
            public const string couponInfo              = "couponInfo";
            /// <summary>
            /// The coupon group contains near-identical names. expiredDate and expireDate differ by
            /// one letter, and issueDate and couponIssueDate are separate elements, so choosing the
            /// wrong constant simply finds no element and raises no error.
            /// </summary>
            public const string couponIssuedSeq         = "couponIssuedSeq";
            public const string newCouponYn             = "newCouponYn";
            public const string couponId                = "couponId";
            public const string couponName              = "couponName";
            public const string couponType              = "couponType";
            public const string couponIssueDate         = "couponIssueDate";
            public const string issueDate               = "issueDate";
            public const string newYn                   = "newYn";
            public const string discountType            = "discountType";
            public const string discountRate            = "discountRate";
            public const string discountPrice           = "discountPrice";
            public const string expiredDate             = "expiredDate";
            public const string expireDate              = "expireDate";
            public const string couponEndDate           = "couponEndDate";
            public const string couponYn                = "couponYn";
            public const string couponRegistYn          = "couponRegistYn";
            public const string discountYn              = "discountYn";
            public const string freeYn                  = "freeYn";
            public const string ratePercent             = "ratePercent";
            public const string availEndDate            = "availEndDate";
            public const string eventExplain            = "eventExplain";

            /// <summary>
            /// Many names in this file end in "Yn". The constants hold only the element names, so
            /// the file does not fix what text those elements contain.
            /// </summary>
            public const string purchaseYn 				= "purchaseYn";
            public const string purchaseComplete 		= "purchaseComplete";
            public const string purchaseProductDetail   = "purchaseProductDetail";
            public const string completeList            = "completeList";
            public const string purchaseHistoryList     = "purchaseHistoryList";
            public const string purchaseProduct         = "purchaseProduct";

            public const string orderId 				= "orderId";
            public const string orderSeq                = "orderSeq";
            public const string orderDate               = "orderDate";
            public const string downLoadUri             = "downLoadUri";
            public const string buyYn                   = "buyYn";
            public const string buyUri                  = "buyUri";
            public const string easyBuyYn               = "easyBuyYn";

            public const string downList 				= "downList";
            public const string downInfo 				= "downInfo";
            public const string downUri 				= "downUri";
            public const string updateYn 				= "updateYn";
            public const string expireYn 				= "expireYn";
            public const string paymentMethod           = "paymentMethod";

            public const string couponApplied 			= "couponApplied";
            public const string applyYn 				= "applyYn";
            public const string bundleYn 				= "bundleYn";

            public const string isPurchased             = "isPurchased";

            public const string updateCount 			= "updateCount";
            public const string cvsCode 				= "cvsCode";
            public const string receiptInfo 			= "receiptInfo";

            public const string question 				= "question";
            public const string answer 				    = "answer";
            public const string questionId 				= "questionId";
            public const string questionTitle           = "questionTitle";
            public const string questionContent         = "questionContent";
            public const string questionDate            = "questionDate";
            public const string qaStatusCode            = "qaStatusCode";
            public const string answerYn                = "answerYn";
            public const string answerDate              = "answerDate";
            public const string answerTitle             = "answerTitle";
            public const string answerRegister          = "answerRegister";
            public const string answerContent           = "answerContent";

            public const string wishItemId              = "wishItemId";

            public const string resetEasyBuySetting     = "resetEasyBuySetting";

            public const string purchaseMethodList      = "purchaseMethodList";
            public const string purchaseMethodInfo      = "purchaseMethodInfo";
            public const string purchaseMethodType      = "purchaseMethodType";
            public const string purchaseMethodName      = "purchaseMethodName";
            public const string purchaseMethodId        = "purchaseMethodId";
            public const string paymentFlag 			= "paymentFlag";

            public const string cardNum 				= "cardNum";
            public const string webUri 					= "webUri";
            public const string balance                 = "balance";
            /// <summary>
            /// The three names ending in "Response" are element names like the others. Nothing here
            /// says whether an element is a container or holds text.
            /// </summary>
            public const string cyberCashBalanceResponse = "cyberCashBalanceResponse";
            public const string ppcYn                   = "ppcYn";
            public const string cardCorpSeq             = "cardCorpSeq";
            public const string ppcBalanceResponse      = "ppcBalanceResponse";
            public const string checkPPCResponse        = "checkPPCResponse";

            public const string hashCode                = "hashCode";
            public const string customerEmail           = "customerEmail";
            public const string customerName            = "customerName";
            public const string orderTotal              = "orderTotal";
            public const string ordDts                  = "ordDts";

            public const string apiVer                  = "apiVer";

            public const string phoneBillingYn          = "phoneBillingYn";
            public const string creditCardBillingYn     = "creditCardBillingYn";

            public const string nameAuthYn              = "nameAuthYn";
            public const string realAge                 = "realAge";

            public const string notificationList        = "notificationList";
            public const string notification            = "notification";
            public const string notificationType        = "notificationType";
            public const string notificationValue       = "notificationValue";
            public const string notificationTitle       = "notificationTitle";
            public const string notificationContent     = "notificationContent";
            public const string notificationImgUrl      = "notificationImgUrl";

            /// <summary>
            /// The same text appears as REQUEST.pgType. The two copies must stay equal only if the
            /// server uses one spelling for both directions.
            /// </summary>
            public const string pgType                  = "pgType";
            public const string existNotification       = "existNotification";

            public const string title                  = "title";
            public const string message                = "message";

            public const string contentGradeImgUrl      = "contentGradeImgUrl";

            public const string isPsmsProduct           = "isPsmsProduct";

            public const string recommendYn             = "recommendYn";

            public const string storeThemeType          = "storeThemeType";

            public const string storeTab                = "storeTab";
            public const string storeTabList            = "storeTabList";
            public const string storeTabDispName        = "storeTabDispName";

            public const string tabTitle                = "tabTitle";
            public const string tabSeq                  = "tabSeq";

            public const string validDate               = "validDate";

            /// <summary>
            /// Element names only. The file does not define how the contents of these "Array"
            /// elements are split.
            /// </summary>
            public const string rentalTermArray         = "rentalTermArray";
            public const string rentalPriceArray        = "rentalPriceArray";
            public const string tnbYn                   = "tnbYn";
            public const string rentalYn                = "rentalYn";

            public const string sellerCommentYn         = "sellerCommentYn";
            public const string recommendReasonType     = "recommendReasonType";
            public const string copyrightHolder         = "copyrightHolder";

            public const string randKey                 = "randKey";
            public const string drmYn                   = "drmYn";

            public const string installedYn             = "installedYn";
            public const string installedCount          = "installedCount";

            public const string installableCount        = "installableCount";
            public const string sellerTagFeatured1      = "sellerTagFeatured1";
            public const string sellerTagFeatured2      = "sellerTagFeatured2";
            public const string sellerTag               = "sellerTag";

            public const string recommend               = "recommend";
            public const string recommendList           = "recommendList";
        }
        /// <summary>
        /// Literal values. true and false are C# keywords, hence the underscores. bool.ToString()
        /// returns "True" and "False", so an ordinal comparison of that result with _true_ fails.
        /// bool.Parse accepts "true" in any case.
        /// </summary>
        public sealed class VALUE
        {
            public const string _true_ = "true";
            public const string _false_ = "false";
            public const string _BANNER_PRODUCT_LIST_ = "PL";
            public const string space = " ";
            /// <summary>
            /// Identifiers cannot begin with a digit, so the number values are wrapped in
            /// underscores. They are strings: _10_ + _2_ concatenates to "102" and does not add.
            /// </summary>
            public const string _0_ = "0";
            public const string _1_ = "1";
            public const string _2_ = "2";
            public const string _10_ = "10";
            public const string _12_ = "12";
            public const string _20_ = "20";
            public const string _DO_NOT_INPUT_APP_ID_ = "nomr";
            public const string _DO_NOT_INPUT_ICON_PATH_ = "no_icon";
            public const string _ZERO_IMEI_ = "000000000000000";
            public const string _LAYER_POPUP_X_CLOSE_ = "close";
            public const string _DEFAULT_USER_ID_ = "ospguestid";
            public const string _DUMMY_DEVICE_ = "Dummy Device";
            /// <summary>
            /// This marker is ordinary non-empty text containing a space. string.IsNullOrEmpty
            /// returns false for it, so it must be tested by equality.
            /// </summary>
            public const string _XML_RESPONSE_NULL_VALUE_ = "NULL ERROR";
            public const string _FLEXIBLE_TAB_ALL_DEVICE_ = "All";
            public const string _CURRENT_PARAM_ENCRYPT_VER_ = "A";
            public const string _CURRENT_VERSION_NAME_ = "??";
            /// <summary>
            /// Eight nines. Held as text; parsed as an int it becomes 99999999, which fits well
            /// below int.MaxValue (2147483647).
            /// </summary>
            public const string _PERMANENT_TERM_ = "99999999";
            /// <summary>
            /// Same text as _0_ under another name. The two are interchangeable in a comparison,
            /// and changing one does not change the other.
            /// </summary>
            public const string _FREE_FIRST_ = "0";
            /// <summary>
            /// Despite its name, this holds the three characters "N/A", not an empty string.
            /// string.IsNullOrEmpty returns false for it, and a check against string.Empty will not
            /// find it.
            /// </summary>
            public const string _EMPTY_STRING_ = "N/A";
            /// <summary>
            /// Text equality matches only this exact spelling, so "0" or "0.0" would not equal it.
            /// Comparing numerically, decimal.Parse("0.00", CultureInfo.InvariantCulture) == 0m,
            /// accepts all three.
            /// </summary>
            public const string _FREE_PRICE_ = "0.00";
            /// <summary>
            /// Compare ages numerically. As strings under ordinal order, "9" sorts after "18",
            /// because the character '9' is greater than '1'.
            /// </summary>
            public const string _RESTRICTED_AGE = "18";
        }
        /// <summary>
        /// Request parameter names sent to the server. Many repeat text found in ELEMENT, such as
        /// productId and shopId, but the two classes are independent: editing a value here does not
        /// change the matching element name.
        /// </summary>
        public sealed class REQUEST
        {
            public const string perPage 			= "perPage";
            public const string pageNo 				= "pageNo";
            public const string status 				= "status";
            public const string sortby 				= "sortby";
            public const string userId              = "userId";
            public const string email 				= "email";
            public const string Id 					= "Id";
            public const string password 			= "password";
            public const string repassword 			= "repassword";
            public const string newPassword 		= "newPassword";
            public const string currentPassword     = "currentPassword";
            public const string firstName 			= "firstName";
            public const string lastName 			= "lastName";
            public const string year 				= "year";
            public const string month 				= "month";
            public const string days 				= "days";
            public const string birthYear 			= "birthYear";
            public const string birthMonth 			= "birthMonth";
            public const string birthDate 			= "birthDate";
            public const string genderCode 			= "genderCode";
            public const string emailAgreement 		= "emailAgreement";
            public const string shopId 				= "shopId";
            public const string deviceId 			= "deviceId";
            public const string deviceName 			= "deviceName";
            public const string imei 				= "imei";
            public const string productId 			= "productId";
            public const string categoryId 			= "categoryId";
            public const string couponId 			= "couponId";
            public const string voucherNum 			= "voucherNum";
            public const string issueDate 			= "issueDate";
            public const string couponIssuedSeq 	= "couponIssuedSeq";
            public const string orderId 			= "orderId";
            public const string freeTrialDownYn 	= "freeTrialDownYn";
            public const string buyYn 				= "buyYn";
            public const string totalAmount 		= "totalAmount";
            public const string guid 				= "guid";
            public const string easyBuySettlement   = "easyBuySettlement";
            public const string isCompatible		= "isCompatible";
            public const string galsaren					= "galsaren";
            public const string mnc					= "mnc";
            public const string csc					= "csc";
            public const string rentalTerm          = "rentalTerm";
            public const string allCouponYn         = "allCouponYn";
            public const string pgType              = "pgType";

            /// <summary>
            /// This block and the ones after it list more parameter names. Each is the exact key
            /// text, and the server matches keys by spelling.
            /// </summary>
            public const string authNID             = "authNID";
            public const string authPNum            = "authPNum";
            public const string usimCD              = "usimCD";
            public const string agreeCD             = "agreeCD";
            public const string typeCD              = "typeCD";
            public const string carrier             = "carrier";

            public const string udid                = "udid";
            public const string otp                 = "otp";

            public const string cvsCode             = "cvsCode";
            public const string keyword             = "keyword";

            public const string wishItemId          = "wishItemId";

            public const string qnaId               = "qnaId";
            public const string qnaSubject          = "qnaSubject";
            public const string qnaContent          = "qnaContent";

            public const string commentId           = "commentId";
            public const string commentText         = "commentText";
            public const string rating              = "rating";

            public const string paymentTypeId       = "paymentTypeId";
            public const string cashId              = "cashId";
            public const string cashPw              = "cashPw";
            public const string cardNum             = "cardNum";
            public const string cardPw              = "cardPw";
            public const string cardPrice           = "cardPrice";
            public const string cardCorpSeq         = "cardCorpSeq";
            public const string addr                = "addr";
            public const string sender              = "sender";

            public const string shortMsg            = "shortMsg";

            public const string sellerId            = "sellerId";

            public const string bannerListId        = "bannerListId";

            public const string OS                  = "OS";

            public const string nameAuthYn          = "nameAuthYn";
            public const string ssn                 = "ssn";

            public const string tabSeq              = "tabSeq";

            public const string bannerType          = "bannerType";
            public const string type                = "type";
            public const string param               = "param";
            public const string ipAddress           = "ipAddress";

            public const string pluginVer           = "pluginVer";
            public const string randKey             = "randKey";
        }
        /// <summary>
        /// Result codes are reused across requests. "1" is ERROR, COMMENT_PROHIBIT_WORD,
        /// ALREADY_RATING and NotificationExist. "2" is INVALID_NEWPASSWORD,
        /// WISHLIST_ALREADY_EXIST, COUPON_NO_IS_INVALID and INSTALL_ALREADY_OTHER_DEVICE. "3" is
        /// INVALID_EMAILID, WISHLIST_ALREADY_PURCHASE and COUPON_ALREADY_REGISTERED. The value
        /// alone therefore can't tell which case applies; the reader must know which request
        /// produced it. For the same reason, a switch can't list two of these with the same value
        /// as case labels.
        /// </summary>
        public sealed class RESULTCODE
        {
            public const string OK 							= "0";
            public const string ERROR 						= "1";
            public const string Session_Disconnected 		= "100";
            public const string WRONG_XML 					= "9999";
            public const string INVALID_NEWPASSWORD 		= "2";
            public const string INVALID_EMAILID 			= "3";
            public const string INVALID_PASSWORD 			= "4";
            public const string LOGIN_OSP 					= "17";
            public const string LOGIN_ODC 					= "18";
            public const string LOGIN_TEMP 					= "19";
            public const string LOGIN_OTHER_STORE 			= "20";
            public const string LOGIN_SELLER 				= "22";
            public const string LOGIN_VALIDATION 			= "23";
            public const string WISHLIST_ALREADY_PURCHASE   = "3";
            public const string WISHLIST_ALREADY_EXIST      = "2";
            /// <summary>
            /// Not a number. int.Parse("2A") throws FormatException and int.TryParse returns false,
            /// so result codes must be compared as text.
            /// </summary>
            public const string WISHLIST_NOT_ADDED          = "2A";
            public const string COMMENT_PROHIBIT_WORD       = "1";
            public const string ALREADY_RATING              = "1";

            public const string NetworkError			    = "1099";
            /// <summary>
            /// Shares "1000" with INSTALL_ALREADY_OTHER_ACCOUNT_TNP below. As with the small codes,
            /// which one applies depends on the request.
            /// </summary>
            public const string QuavilorDrmDefaultError      = "1000";
            public const string COUPON_NO_IS_INVALID        = "2";
            public const string COUPON_ALREADY_REGISTERED   = "3";
            public const string COUPON_IS_EXPIRED           = "4";
            public const string INSTALL_ALREADY_OTHER_DEVICE  = "2";
            public const string INSTALL_ALREADY_OTHER_ACCOUNT_TNP  = "1000";
            public const string NOT_COMPATIBLE_DEVICE         = "8002";
            public const string INSTALL_ALREADY_OTHER_N_DEVICE = "50";

            /// <summary>
            /// Micro-purchase errors run without a gap from "5800" to "5804". The other purchase
            /// errors in this group sit at "5000", "5100" and "5900".
            /// </summary>
            public const string _DIRECT_BILLING_PRODUCT_ERROR_   = "5900";
            public const string _NON_MEMBER_PURCHASE_ERROR_      = "5000";
            public const string _INVALID_PIN_NUMBER_ERROR_       = "5100";
            public const string _MICRO_PURCHASE_COMMON_ERROR_    = "5800";
            public const string _MICRO_CARRIER_MISMATCH_ERROR_   = "5801";
            public const string _MICRO_SSN_MISMATCH_ERROR_       = "5802";
            public const string _MICRO_AUTH_NUM_MISMATCH_ERROR_  = "5803";
            public const string _MICRO_TIME_OVER_ERROR_          = "5804";

            public const string NotificationExist               = "1";
            public const string NotificationNone                = "2";

            public const string RESULT_CODE_RECOMMEND           = "10";
        }
        /// <summary>
        /// A separate class, so this DRM code is not found by scanning RESULTCODE. Its "1005"
        /// appears in no other result class in this file.
        /// </summary>
        public sealed class RESULTCODE_DRM
        {
            public const string _PURCHASE_NOT_FOUND_BY_REFUND_  = "1005";
        }
        /// <summary>
        /// Success here is "0", the same text as RESULTCODE.OK. The failures are four-digit codes
        /// starting with 72 and are not declared in numeric order: SystemError "7204" comes after
        /// EmptyField "7282".
        /// </summary>
        public sealed class ResultCodeNameVerification
        {
            public const   string Verificated                   = "0";
            public const   string NotAdult                      = "7206";
            public const   string InvalidName                   = "7202";
            public const   string NotRegisteredName             = "7203";
            public const   string InvalidIDNumber               = "7205";
            public const   string InvalidParameter              = "7209";
            public const   string AlreadyVerificated            = "7201";
            public const   string InvalidServerCode             = "7210";
            public const   string ServerSuspended               = "7211";
            public const   string InvalidServerPassword         = "7212";
            public const   string VerificationSystemError       = "7213";
            public const   string DataDecodingError             = "7215";
            public const   string DecodingSystemError           = "7216";
            public const   string EncodingDataOverflow          = "7221";
            public const   string WrongEncodingData             = "7224";
            public const   string ProtectedIDNumber             = "7250";
            public const   string ForeignerError1               = "7255";
            public const   string ForeignerError2               = "7256";
            public const   string ForeignerError3               = "7257";
            public const   string ImmigrationOfficeError        = "7258";
            public const   string UnderLimitAge                 = "7281";
            public const   string EmptyField                    = "7282";
            public const   string SystemError                   = "7204";
            public const   string ConnectionError               = "7261";
            public const   string VerificationServerNotFound    = "7262";
            public const   string SocketError                   = "7263";
        }
        /// <summary>
        /// "100" here is the same text as RESULTCODE.Session_Disconnected. Which meaning applies
        /// depends on the call that returned it.
        /// </summary>
        public sealed class ResultCodeCyberCash
        {
            public const   string WrongIdOrPw                       = "100";
            public const   string NotEnoughBalance                  = "200";
            public const   string NotExistID                        = "300";
        }
        /// <summary>
        /// Two runs of codes, "5510" to "5515" and "5521" to "5522". NotEnoughBalance also exists
        /// in ResultCodeCyberCash with the value "200", so always qualify it with its class name.
        /// </summary>
        public sealed class ResultCodePPC
        {
            public const   string RegisterFailed                    = "5510";
            public const   string WrongCardPassword                 = "5511";
            public const   string WrongCardCorpSeq                  = "5512";
            public const   string WrongCardNumber                   = "5513";
            public const   string WrongCardValue                    = "5514";
            public const   string AlreadyRegistered                 = "5515";
            public const   string NotEnoughBalance                  = "5521";
            public const   string WrongCardInfo                     = "5522";
        }
        /// <summary>
        /// The first twenty names match members of System.Net.WebExceptionStatus and carry codes
        /// rising by 10, from "WebErrorCode1010" to "WebErrorCode1200". DefaultWebException's
        /// "1099" falls outside that step.
        /// </summary>
        public sealed class ResultErrorCode
        {
            public const   string NameResolutionFailure             = "WebErrorCode1010";
            public const   string ConnectFailure                    = "WebErrorCode1020";
            public const   string ReceiveFailure                    = "WebErrorCode1030";
            public const   string SendFailure                       = "WebErrorCode1040";
            public const   string PipelineFailure                   = "WebErrorCode1050";
            public const   string RequestCanceled                   = "WebErrorCode1060";
            public const   string ProtocolError                     = "WebErrorCode1070";
            public const   string ConnectionClosed                  = "WebErrorCode1080";
            public const   string TrustFailure                      = "WebErrorCode1090";
            public const   string SecureChannelFailure              = "WebErrorCode1100";
            public const   string ServerProtocolViolation           = "WebErrorCode1110";
            public const   string KeepAliveFailure                  = "WebErrorCode1120";
            public const   string Pending                           = "WebErrorCode1130";
            public const   string Timeout                           = "WebErrorCode1140";
            public const   string ProxyNameResolutionFailure        = "WebErrorCode1150";
            public const   string UnknownError                      = "WebErrorCode1160";
            public const   string MessageLengthLimitExceeded        = "WebErrorCode1170";
            public const   string CacheEntryNotFound                = "WebErrorCode1180";
            public const   string RequestProhibitedByCachePolicy    = "WebErrorCode1190";
            public const   string RequestProhibitedByProxy          = "WebErrorCode1200";
            public const   string DefaultWebException               = "WebErrorCode1099";

            /// <summary>
            /// The second group uses the prefix "ErrorCode". "WebErrorCode1010" contains
            /// "ErrorCode1010", so an EndsWith or Contains test for GetUniqueRequestException also
            /// matches NameResolutionFailure; only equality keeps them apart.
            /// </summary>
            public const   string WebRequestCallbackException      = "ErrorCode1000";
            public const   string GetUniqueRequestException        = "ErrorCode1010";
            public const   string NotificationValueEmpty           = "ErrorCode1020";
            public const   string InvalidProductID                 = "ErrorCode1030";
            public const   string ShootNetworkResponseException    = "ErrorCode1040";
        }

        /// <summary>
        /// Holds one cookie key. Its value is the same as its member name.
        /// </summary>
        public sealed class COOKIEKEY
        {
            public const   string passConnectPhonePopup                    = "passConnectPhonePopup";
        }

    /// <summary>
    /// This class sits inside AXMLSTRING's braces like the groups above, so outside code names it
    /// AXMLSTRING.PLATFORM. Unlike those groups it is not sealed. Its values mix letter case, so
    /// "android" does not equal ANDROID under ordinal comparison.
    /// </summary>
    public class PLATFORM
    {
        public const string WINDOWS_MOBILE = "Windows Mobile";
        public const string BADA = "BADA";
        public const string LiMo = "LiMo";
        public const string SLP = "SLP";
        public const string ANDROID = "Android";
    }

    public class DEVICE_TYPE
    {
        /// <summary>
        /// The "all" code is negative text. int.Parse gives -1, while the single devices parse to
        /// 1, 2 and 3.
        /// </summary>
        public const string _ALL_ = "-1";
        public const string _PHONE_ = "1";
        public const string _TABLET_ = "2";
        public const string _MID_ = "3";
    }

    /// <summary>
    /// Download bookkeeping values. newestLocalDataVer is an int, so it compares numerically with a
    /// stored version number without parsing.
    /// </summary>
    public class MYDOWNLOADS
    {
        public const string hasUpdate = "Has Updated";
        /// <summary>
        /// Ten 'x' characters, used as a placeholder id value.
        /// </summary>
        public const string defaultAppId = "xxxxxxxxxx";
        public const int newestLocalDataVer = 14;
        /// <summary>
        /// Seven characters long. For a key built as downloadPrefix + "abc",
        /// Substring(downloadPrefix.Length) returns "abc", and StartsWith(downloadPrefix) tells
        /// whether a key carries the prefix.
        /// </summary>
        public const string downloadPrefix = "_@_!_+_";
    }

    /// <summary>
    /// Three separate version formats: three-part dotted, two-part dotted, and whole numbers. The
    /// same text can mean different things across them; for example "3" is both Cupcake_1_5 and
    /// ANDROID_VER_3.
    /// </summary>
    public class PLATFORM_VERSION
    {
        /// <summary>
        /// System.Version.Parse accepts both the three-part and two-part forms and orders them
        /// numerically. Ordinal string comparison would place "10.0" before "2.0".
        /// </summary>
        public const string VER_1_0_0           = "1.0.0";
        public const string VER_1_0_2           = "1.0.2";
        public const string VER_1_1_0           = "1.1.0";
        public const string VER_1_2_0           = "1.2.0";
        public const string VER_1_5_0           = "1.5.0";
        public const string VER_2_0_0           = "2.0.0";

        public const string VER_0_0             = "0.0";
        public const string VER_1_0             = "1.0";
        public const string VER_1_1             = "1.1";
        public const string VER_1_2             = "1.2";
        public const string VER_1_5             = "1.5";
        public const string VER_2_0             = "2.0";
        public const string VER_6_0             = "6.0";
        public const string VER_6_5             = "6.5";

        /// <summary>
        /// Each value is the integer Android API level of the named release, written as text, from
        /// "1" to "19". Parse before comparing: as strings, "10" sorts before "9" because '1' is
        /// less than '9'.
        /// </summary>
        public const string Android_1_0         = "1";
        public const string Android_1_1         = "2";
        public const string Cupcake_1_5         = "3";
        public const string Donut_1_6	        = "4";
        public const string Eclair_2_0	        = "5";
        public const string Eclair_2_0_1	    = "6";
        public const string Eclair_2_1	        = "7";
        public const string Froyo_2_2	        = "8";
        public const string Gingerbread_2_3     = "9";
        public const string Gingerbread_2_3_3   = "10";
        public const string Honeycomb_3_0	    = "11";
        public const string Honeycomb_3_1	    = "12";
        public const string Honeycomb_3_2	    = "13";
        public const string ICS_4_0             = "14";
        public const string ICS_4_0_3	        = "15";
        public const string Jelly_Bean_4_1      = "16";
        public const string Jelly_Bean_4_2      = "17";
        public const string Jelly_Bean_4_3      = "18";
        public const string KitKat_4_4          = "19";

        // Api Ver
        public const string ANDROID_VER_2_1                 = "2.1";
        /// <summary>
        /// ANDROID_VER_3 and ANDROID_VER_4 have a single component. System.Version.Parse throws on
        /// them because it needs at least major and minor, so comparisons must treat them specially
        /// or pad them, for example to "3.0".
        /// </summary>
        public const string ANDROID_VER_2_2                 = "2.2";
        public const string ANDROID_VER_2_3                 = "2.3";
        public const string ANDROID_VER_3                   = "3";
        public const string ANDROID_VER_4                   = "4";
        public const string ANDROID_VER_4_1                 = "4.1";
        public const string ANDROID_VER_4_2                 = "4.2";
        public const string ANDROID_VER_4_3                 = "4.3";
        public const string ANDROID_VER_4_4                 = "4.4";
    }

    /// <summary>
    /// DRM settings. The base address has no trailing slash and each request path begins with one,
    /// so plain concatenation, ZIRCONIA_ADDRESS + RIGHTS_ISSUE_REQUEST, puts exactly one slash
    /// between them.
    /// </summary>
    public class QUAVILORDRM
    {
        public const string DRM_FREE_SID = "SN100";
        public const string OMA_DRM_SID = "S100";

        public const string ZIRCONIA_ADDRESS = "http://zirconia.store.example";

        public const string RIGHTS_ISSUE_REQUEST = "/rightIssueRequest.as";
        public const string RIGHTS_DOWNLOAD_REQUEST = "/rightDownload.as";

        public const string DRM_FREE_RI_REQUEST = "/normalAppRIRequest.as";
        public const string DRM_FREE_RO_REQUEST = "/rightDownloadNoDRM.as";

        // Rights Object File Name
        public const string RIGHTS_OBJECT_FILENAME = "license";

        public const string PROTOCOL_HTTP = "http://";
        public const string PROTOCOL_HTTPS = "https://";

        public const string QUAVILOR_DRM_IDENTIFIER = "QUAVILORAPPSDRM";
        public const string OMA_DRM_IDENTIFIER = "QUAVILOR DCF CONTENT";
        /// <summary>
        /// A closing tag twelve characters long. Splitting text at
        /// IndexOf(QUAVILOR_DRM_XML_SEPERATOR) yields the part before the tag. Adding
        /// QUAVILOR_DRM_XML_SEPERATOR.Length to that index moves past the tag.
        /// </summary>
        public const string QUAVILOR_DRM_XML_SEPERATOR = "</sadxmlhdr>";
        /// <summary>
        /// Uppercase tag names. As XML names they are case-sensitive, so "riurl" would not match.
        /// </summary>
        public const string QUAVILOR_DRM_TAG_RIURL = "RIURL";
        public const string QUAVILOR_DRM_TAG_CID = "CID";
        public const string QUAVILOR_DRM_TAG_SID = "SID";
    }
    /// <summary>
    /// The codes are "1", "2", "3" and "8", not one unbroken run, so a range check such as 1 to 4
    /// does not describe them. Match each value exactly.
    /// </summary>
    public class DRM_TYPE
    {
        public const string _QUAVILOR_DRM_ = "1";
        public const string _OMA_DRM_ = "2";
        public const string _WMDRM_10_ = "3";
        public const string _OMA_DRM_1_ = "8";
    }
    public class LocalDbTitles
    {
        //TABLE_NAME
        public const string localDbTableName = "QuavilorAppsLocalDB";

        //COLUMN_NAME
        public const string title = "Title";
        /// <summary>
        /// Column names use capitals and underscores, and Is_Hashed_App and Is_Hacked_App differ in
        /// a single letter. Queries must use these constants rather than retyped names.
        /// </summary>
        public const string version = "Version";
        public const string appId = "App_ID";
        public const string appVersion = "App_Version";
        public const string productId = "Product_ID";
        public const string orderId = "Order_ID";
        public const string downloadDate = "Download_Date";
        public const string installDate = "Install_Date";
        public const string imei = "IMEI";
        public const string installComplete = "Install_Complete";
        public const string supportedDevice = "Supported_Device";
        public const string sellerId = "Seller_ID";
        public const string sellingPrice = "Selling_Price";
        public const string normalPrice = "Normal_Price";
        public const string category = "Category";
        public const string thumbnailPath = "Thumbnail_Path";
        public const string thumbnailUrl = "Thumbnail_URL";
        public const string applType = "Application_Type";
        public const string appPath = "App_File_Path";
        public const string fileSize = "App_File_Size";
        public const string realAppSize = "Real_App_Size";
        public const string realAppOffset = "Real_App_Offset";
        public const string userId = "User_ID";
        public const string rate = "Rate";
        public const string lcid = "LCID";
        public const string ageLimit = "Age_Limit";
        public const string isHashed = "Is_Hashed_App";
        public const string isHacked = "Is_Hacked_App";
        public const string canResume = "Can_Resume";
        public const string resumePath = "Resume_Path";
        public const string localDataVer = "Local_Data_Version";
        public const string platformVer = "Platform_Version";

        /// <summary>
        /// These three values are SQL Server column type names, not column names. nvarchar holds
        /// Unicode text, bit holds 0 or 1, and bigint holds a 64-bit integer.
        /// </summary>
        public const string nVarChar = "nvarchar";
        public const string bit = "bit";
        public const string bigInt = "bigint";
    }

    /// <summary>
    /// Each extension keeps its leading dot, the same form System.IO.Path.GetExtension returns.
    /// GetExtension keeps the original case, so for "APP.APK" it returns ".APK", which does not
    /// equal _APK_ under ordinal comparison.
    /// </summary>
    public class EXTENSIONS
    {
        public const string _CAB_  = ".cab";
        public const string _OAP_  = ".oap";
        public const string _WGT_  = ".wgt";
        public const string _DCF_  = ".dcf";
        public const string _DEB_  = ".deb";
        public const string _APK_  = ".apk";
        public const string _JAR_  = ".jar";
        public const string _APP_  = ".app";
        public const string _IMG_  = ".img";
        public const string _PNG_  = ".png";
        public const string _XML_  = ".xml";
        public const string _MDB_  = ".mdb";
        /// <summary>
        /// Several database extensions are listed separately, so code testing for a database file
        /// must check each of them.
        /// </summary>
        public const string _DB_   = ".db";
        public const string _DB2_  = ".db2";
        public const string _DB3_  = ".db3";
        public const string _SDF_  = ".sdf";
        public const string _GIF_  = ".gif";
        public const string _JPG_  = ".jpg";
        public const string _CSS_  = ".css";
        public const string _SWF_  = ".swf";
        public const string _FLV_  = ".flv";
        public const string _JS_   = ".js";
        public const string _HTML_ = ".html";
    }

    public class ERRORCODES
    {
        /// <summary>
        /// Text that includes a "0x" prefix, not an integer. int.Parse throws FormatException on
        /// it, so it is matched only as this exact string.
        /// </summary>
        public const string _HACKED_APP_ = "0xFFFF";
    }

    /// <summary>
    /// WPF pack URIs that point at resources compiled into the AStorePlugin assembly. Renaming that
    /// assembly or moving an image in the project breaks the path, and the failure shows only at
    /// run time when the image is loaded.
    /// </summary>
    public class LOCAL_IMG_PATH
    {
        public const string _DEFAULT_IMG_03_ = "pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png";
        public const string _TEMP_BANNER_01  = "pack://application:,,,/AStorePlugin;component/Images/Banners/TmpBanner_01.png";
        public const string _TEMP_BANNER_02  = "pack://application:,,,/AStorePlugin;component/Images/Banners/TmpBanner_02.png";
        public const string _TEMP_BANNER_03  = "pack://application:,,,/AStorePlugin;component/Images/Banners/TmpBanner_03.png";
        public const string _TEMP_BANNER_04  = "pack://application:,,,/AStorePlugin;component/Images/Banners/TmpBanner_04.png";
    }
    /// <summary>
    /// _SETTING_FAILED_ ("FAILED") and _SETTING_FAIL_ ("FAIL") are different strings. A test for
    /// one does not match the other, and all values are uppercase.
    /// </summary>
    public class EASYBUY_SETTING
    {
        public const string	_SETTING_APPROVED_           = "AUTHORIZED";
        public const string	_SETTING_FAILED_             = "FAILED";
        public const string	_SETTING_PURCHASE_COMPLETE_  = "PURCHASECOMPLETE";
        public const string	_SETTING_CLOSE_              = "CLOSE";
        public const string	_SETTING_FAIL_               = "FAIL";
    }

    public class CONTENT_TYPE
    {
        // 1.Native 2.Widget 3.Java
        public const string _NATIVE_APP_ = "1";
        /// <summary>
        /// The codes continue without a gap from "1" to "11". Because they are text, "10" and "11"
        /// sort before "2" under ordinal order.
        /// </summary>
        public const string _WIDGET_ = "2";
        public const string _JAVA_APP_ = "3";
        public const string _AGENT_APP_ = "4";
        public const string _THEME_APP_ = "5";
        public const string _SLP_ANDROID_APP_ = "6";
        public const string _WAC_WIDGET_ = "7";
        public const string _WEB_APP_ = "8";
        public const string _FLASH_APP_ = "9";
        public const string _CONTENT_APP_ = "10";
        public const string _ADOBE_AIR_APP_ = "11";
    }

    /// <summary>
    /// Fixed tabs run from "0" to "4", while _COOL_TAB_DEFAULT_ sits far outside them at "1000", so
    /// a range check on the small sequence will not include it.
    /// </summary>
    public class FLEXIBLE_TAB_SEQ
    {
        public const string _APPS_FOR_ME_ = "0";
        public const string _TOP_ = "1";
        public const string _NEW_ = "2";
        public const string _FEATURED_ = "3";
        public const string _CATEGORY_LIST_ = "4";

        public const string _COOL_TAB_DEFAULT_ = "1000";
    }

    public class RECOMMEND_REASON_SEQ
    {
        /// <summary>
        /// Three reason codes, from "0" to "2". ELEMENT.recommendReasonType names an element, but
        /// this file does not tie the two together.
        /// </summary>
        public const string _INTEREST_ = "0";
        public const string _HOT_TREND_ = "1";
        public const string _BEST_USAGE_ = "2";
    }

    public class STORE_THEME_TYPE
    {
        /// <summary>
        /// Single-digit codes from "1" to "4". MAIN_BANNER_TYPE below uses two-digit codes instead,
        /// so "1" here never equals "01" there.
        /// </summary>
        public const string _APPS_FOR_ME_ = "1";
        public const string _TOP_BANNER_ = "2";
        public const string _COOL_ZONE_ = "3";
        public const string _TEMP_TOP_BANNER_ = "4";

    }

    public class MAIN_BANNER_TYPE
    {
        public const string _NORMAL_ = "01";
        public const string _BIG_ = "02";
    }

    /// <summary>
    /// _NOT_RECEIVED_ is a real code, "5", in the same sequence as the themes. It is distinct from
    /// null or empty text and must be tested by equality.
    /// </summary>
    public class SELLER_PAGE_THEME_TYPE
    {
        public const string _THEME_TYPE_1_ = "1";
        public const string _THEME_TYPE_2_ = "2";
        public const string _THEME_TYPE_3_ = "3";
        public const string _CUSTOM_ = "4";
        public const string _NOT_RECEIVED_ = "5";
    }

    /// <summary>
    /// Two discount codes. Being text, "1" and "2" must match exactly; " 1" with a space does not.
    /// </summary>
    public class COUPON_DISCOUNT_TYPE
    {
        public const string _BY_RATE_ = "1";
        public const string _BY_PRICE_ = "2";
    }

    /// <summary>
    /// Three states in total, so a bool cannot hold this value: "2" marks that nothing was chosen.
    /// </summary>
    public class GENDER_TYPE
    {
        public const string _MALE_ = "0";
        public const string _FEMAIL_ = "1";
        public const string _NOT_SELECTED_ = "2";
    }

    /// <summary>
    /// _LGU_ holds a value that differs from its own name. Compare against the constant, not
    /// against text typed from the member name.
    /// </summary>
    public class CARRIER
    {
        public const string _SKT_ = "SKT";
        public const string _KT_ = "KT";
        public const string _LGU_ = "LGT";
    }
    /// <summary>
    /// Three-digit prefixes, each with a leading zero, plus _SELECT_, which holds non-digit text.
    /// Code that treats every entry as a number must skip _SELECT_, because int.Parse throws
    /// FormatException on it.
    /// </summary>
    public class Exchange_Number
    {
        public const string _010_ = "010";
        public const string _011_ = "011";
        public const string _016_ = "016";
        public const string _017_ = "017";
        public const string _018_ = "018";
        public const string _019_ = "019";
        public const string _SELECT_ = "선택";
    }
    }
}
