/*
 * Loads one language's interface text from an XML document into the shared StringResource held by
 * CommonResource. The single method finds the stringResource child of the document root and copies
 * hundreds of named entries into matching properties through AStoreXmlUtil.GetElementValue, each
 * with a visible fallback. It then marks the table as loaded and returns it. It writes into the
 * shared object instead of building a new one, so every holder of that object sees the new
 * language without reading the property again. Keys and properties are listed by hand, so the
 * element names, the property names and this list must change together.
 */
using System.Xml.Serialization;

using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Store Plugin에서 사용하는 모델 (Module, Interface)들에 대한 Factory
    /// </summary>
    public sealed partial class AStoreModelFactory
    {
        /// <summary>
        /// Fills the shared string table from the "stringResource" section of an XML language
        /// document and returns that same shared table, not a new copy. The document must have a
        /// root element. If doc.Root is null, the call to Element below throws a
        /// NullReferenceException before any text is assigned. If doc itself is null, the method
        /// throws on the Root access. Either way it exits before the loaded flag is set, so the
        /// flag keeps whatever value it had. Each call overwrites the same properties in place, so
        /// calling it again with another language document replaces the text that readers already
        /// see, one property at a time.
        /// </summary>
        private Models.StringResource ParsingStringResource(System.Xml.Linq.XDocument doc)
        {
            // Holds the document root only for the single lookup of the stringResource section; it
            // is not used afterwards.
            System.Xml.Linq.XElement xsroot;
            // The null start value is always replaced on the next statement, so the method never
            // returns null through this variable. It can only return null if
            // CommonResource.StringResource is itself null, and in that case the first assignment
            // inside the block throws first.
            Models.StringResource resultModel = null;


            // The method writes directly into the shared instance held by CommonResource, not into
            // a fresh model. Every holder of CommonResource.StringResource therefore sees each new
            // value as soon as its assignment runs, while the load is still in progress. A reader
            // that ignores the loaded flag can observe a mix of old and new text, for example new
            // labels up to "CancelStr" and older ones after it. Replacing this with a new object
            // would stop other holders from seeing the update unless they read the property again.
            resultModel = Models.CommonResource.StringResource;
            // The root's own name is never checked. Any root element works, as long as
            // stringResource is one of its direct children.
            xsroot = doc.Root;

            // XContainer.Element only looks at the direct children of the root and matches the
            // full XML name, case-sensitively and including any namespace. A "stringResource"
            // element nested deeper, spelled "StringResource", or placed in a default namespace is
            // not found, and the whole block below is skipped. When several children share this
            // name, only the first one is used.
            System.Xml.Linq.XElement xsElement = xsroot.Element("stringResource");
            // When the section is missing, no property is touched. Any text from an earlier load
            // stays in place, and a table that was never filled keeps its initial values. The flag
            // at the end is still set to true in this case.
            if (xsElement != null)
            {
                // Each key is the property name with its first letter lowercased, for example
                // property AddCommentStr is read from element "addCommentStr". Keys are matched
                // case-sensitively, so renaming a property without renaming its element in every
                // language document makes that entry fall back. A missing entry gets the fixed
                // text "NULL ERROR" instead of null. This keeps UI bindings from receiving null
                // and makes missing translations visible on screen. The fallback is repeated
                // literally on every line, so changing it means editing every call.
                resultModel.AddCommentStr = AStoreXmlUtil.GetElementValue(xsElement, "addCommentStr", "NULL ERROR");
                // Each line stands alone, so a missing key affects only its own property and the
                // rest still load. For example, a document that lacks addCreditCardStr but has
                // ageRestStr leaves AddCreditCardStr as "NULL ERROR" and gives AgeRestStr its
                // translation.
                resultModel.AddCreditCardStr = AStoreXmlUtil.GetElementValue(xsElement, "addCreditCardStr", "NULL ERROR");
                resultModel.AgeRestStr = AStoreXmlUtil.GetElementValue(xsElement, "ageRestStr", "NULL ERROR");
                resultModel.AllowedStr = AStoreXmlUtil.GetElementValue(xsElement, "allowedStr", "NULL ERROR");
                resultModel.AllProductsStr = AStoreXmlUtil.GetElementValue(xsElement, "allProductsStr", "NULL ERROR");
                // This key has no "Str" suffix, unlike most of its neighbours. The element must be
                // named allRequiredFieldMustFill exactly.
                resultModel.AllRequiredFieldMustFill = AStoreXmlUtil.GetElementValue(xsElement, "allRequiredFieldMustFill", "NULL ERROR");
                resultModel.AllSearchStr = AStoreXmlUtil.GetElementValue(xsElement, "allSearchStr", "NULL ERROR");
                resultModel.AlphabetStr = AStoreXmlUtil.GetElementValue(xsElement, "alphabetStr", "NULL ERROR");
                resultModel.AlreadyBoughtStr = AStoreXmlUtil.GetElementValue(xsElement, "alreadyBoughtStr", "NULL ERROR");
                // Keys that end in "Header" keep that suffix in the element name. appInfoHeader
                // and appInfoHeaderStr would be different keys.
                resultModel.AppInfoHeader = AStoreXmlUtil.GetElementValue(xsElement, "appInfoHeader", "NULL ERROR");
                resultModel.AppProductsHeader = AStoreXmlUtil.GetElementValue(xsElement, "appProductsHeader", "NULL ERROR");
                resultModel.AppStoreStr = AStoreXmlUtil.GetElementValue(xsElement, "appStoreStr", "NULL ERROR");
                // askTheSellerLinkStr and askTheSellerStr are separate entries, so one can be
                // translated while the other falls back.
                resultModel.AskTheSellerLinkStr = AStoreXmlUtil.GetElementValue(xsElement, "askTheSellerLinkStr", "NULL ERROR");
                resultModel.AskTheSellerStr = AStoreXmlUtil.GetElementValue(xsElement, "askTheSellerStr", "NULL ERROR");
                resultModel.AskTheSellerTopMsg = AStoreXmlUtil.GetElementValue(xsElement, "askTheSellerTopMsg", "NULL ERROR");
                resultModel.AvgHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "avgHeaderStr", "NULL ERROR");
                resultModel.BestMatchStr = AStoreXmlUtil.GetElementValue(xsElement, "bestMatchStr", "NULL ERROR");
                resultModel.BirthStr = AStoreXmlUtil.GetElementValue(xsElement, "birthStr", "NULL ERROR");
                resultModel.BundledProductStr = AStoreXmlUtil.GetElementValue(xsElement, "bundledProductStr", "NULL ERROR");
                resultModel.BundleStr = AStoreXmlUtil.GetElementValue(xsElement, "bundleStr", "NULL ERROR");
                resultModel.BuyButtonStr = AStoreXmlUtil.GetElementValue(xsElement, "buyButtonStr", "NULL ERROR");
                resultModel.CancelStr = AStoreXmlUtil.GetElementValue(xsElement, "cancelStr", "NULL ERROR");
                resultModel.CategoryHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "categoryHeaderStr", "NULL ERROR");
                // The key keeps the spelling "changeConuntryMsg" to match the property name. The
                // element name in the language documents must use exactly this spelling, or the
                // entry falls back to "NULL ERROR".
                resultModel.ChangeConuntryMsg = AStoreXmlUtil.GetElementValue(xsElement, "changeConuntryMsg", "NULL ERROR");
                // The element name keeps the short spelling "Passwd"; an element named
                // changePasswordStr would not match this property.
                resultModel.ChangePasswdStr = AStoreXmlUtil.GetElementValue(xsElement, "changePasswdStr", "NULL ERROR");
                resultModel.ChangeStr = AStoreXmlUtil.GetElementValue(xsElement, "changeStr", "NULL ERROR");
                // checkConnectivity has no suffix and is unrelated to the CNetworkError keys read
                // later. Each needs its own element.
                resultModel.CheckConnectivity = AStoreXmlUtil.GetElementValue(xsElement, "checkConnectivity", "NULL ERROR");
                resultModel.ClickTheRegisterStr = AStoreXmlUtil.GetElementValue(xsElement, "clickTheRegisterStr", "NULL ERROR");
                resultModel.CommentsStr = AStoreXmlUtil.GetElementValue(xsElement, "commentsStr", "NULL ERROR");
                resultModel.CompletedStr = AStoreXmlUtil.GetElementValue(xsElement, "completedStr", "NULL ERROR");
                resultModel.ConfirmPassStr = AStoreXmlUtil.GetElementValue(xsElement, "confirmPassStr", "NULL ERROR");
                resultModel.ContentStr = AStoreXmlUtil.GetElementValue(xsElement, "contentStr", "NULL ERROR");
                resultModel.CopyRight = AStoreXmlUtil.GetElementValue(xsElement, "copyRight", "NULL ERROR");
                resultModel.CountryStr = AStoreXmlUtil.GetElementValue(xsElement, "countryStr", "NULL ERROR");
                resultModel.CouponAppliedStr = AStoreXmlUtil.GetElementValue(xsElement, "couponAppliedStr", "NULL ERROR");
                // The key uses "Infor" as written, as do editAccountInforHeader and
                // editPersonalInforStr below. Each element name must carry the same spelling.
                resultModel.CreditCardInforMsg = AStoreXmlUtil.GetElementValue(xsElement, "creditCardInforMsg", "NULL ERROR");
                resultModel.CreditCardSettingStr = AStoreXmlUtil.GetElementValue(xsElement, "creditCardSettingStr", "NULL ERROR");
                resultModel.CurrentPassStr = AStoreXmlUtil.GetElementValue(xsElement, "currentPassStr", "NULL ERROR");
                resultModel.CurrentStoreHeader = AStoreXmlUtil.GetElementValue(xsElement, "currentStoreHeader", "NULL ERROR");
                resultModel.CustomersBoughtItemHeader = AStoreXmlUtil.GetElementValue(xsElement, "customersBoughtItemHeader", "NULL ERROR");
                resultModel.CustomerCommentStr = AStoreXmlUtil.GetElementValue(xsElement, "customerCommentStr", "NULL ERROR");
                resultModel.DateStr = AStoreXmlUtil.GetElementValue(xsElement, "dateStr", "NULL ERROR");
                resultModel.DelButtonStr = AStoreXmlUtil.GetElementValue(xsElement, "delButtonStr", "NULL ERROR");
                // deletePhone has no suffix and is read as written, with a lowercase first letter.
                resultModel.DeletePhone = AStoreXmlUtil.GetElementValue(xsElement, "deletePhone", "NULL ERROR");
                resultModel.DescriptionStr = AStoreXmlUtil.GetElementValue(xsElement, "descriptionStr", "NULL ERROR");
                resultModel.DetailViewStr = AStoreXmlUtil.GetElementValue(xsElement, "detailViewStr", "NULL ERROR");
                resultModel.DeviceStr = AStoreXmlUtil.GetElementValue(xsElement, "deviceStr", "NULL ERROR");
                resultModel.DidNotMatchEachOther = AStoreXmlUtil.GetElementValue(xsElement, "didNotMatchEachOther", "NULL ERROR");
                resultModel.DiscountInformationStr = AStoreXmlUtil.GetElementValue(xsElement, "discountInformationStr", "NULL ERROR");
                resultModel.DiscountStr = AStoreXmlUtil.GetElementValue(xsElement, "discountStr", "NULL ERROR");
                // The downLoad keys keep a capital L in the middle, so an element named
                // downloadButtonStr does not match. The later myDownloadsStr and
                // goToMyDownloadsStr use a lowercase l, so both spellings occur in one document
                // and each must be kept.
                resultModel.DownLoadButtonStr = AStoreXmlUtil.GetElementValue(xsElement, "downLoadButtonStr", "NULL ERROR");
                resultModel.DownLoadExpiredMsg = AStoreXmlUtil.GetElementValue(xsElement, "downLoadExpiredMsg", "NULL ERROR");
                resultModel.DownLoadFilesStr = AStoreXmlUtil.GetElementValue(xsElement, "downLoadFilesStr", "NULL ERROR");
                resultModel.DownLoadInfoStr = AStoreXmlUtil.GetElementValue(xsElement, "downLoadInfoStr", "NULL ERROR");
                resultModel.DownLoadNotInstallStr = AStoreXmlUtil.GetElementValue(xsElement, "downLoadNotInstallStr", "NULL ERROR");
                resultModel.DownLoadSizeStr = AStoreXmlUtil.GetElementValue(xsElement, "downLoadSizeStr", "NULL ERROR");
                resultModel.DownLoadTotalStr = AStoreXmlUtil.GetElementValue(xsElement, "downLoadTotalStr", "NULL ERROR");
                resultModel.DownLoadVersionStr = AStoreXmlUtil.GetElementValue(xsElement, "downLoadVersionStr", "NULL ERROR");
                // The key starts with a lowercase d followed directly by "product". The property
                // it fills is DproductInformationStr.
                resultModel.DproductInformationStr = AStoreXmlUtil.GetElementValue(xsElement, "dproductInformationStr", "NULL ERROR");
                resultModel.EasyBuyCannotUsedCard = AStoreXmlUtil.GetElementValue(xsElement, "easyBuyCannotUsedCard", "NULL ERROR");
                resultModel.EasyViewFeatured = AStoreXmlUtil.GetElementValue(xsElement, "easyViewFeatured", "NULL ERROR");
                resultModel.EasyViewNewStr = AStoreXmlUtil.GetElementValue(xsElement, "easyViewNewStr", "NULL ERROR");
                resultModel.EditAccountInforHeader = AStoreXmlUtil.GetElementValue(xsElement, "editAccountInforHeader", "NULL ERROR");
                resultModel.EditCreditCardStr = AStoreXmlUtil.GetElementValue(xsElement, "editCreditCardStr", "NULL ERROR");
                resultModel.EditPersonalInforStr = AStoreXmlUtil.GetElementValue(xsElement, "editPersonalInforStr", "NULL ERROR");
                resultModel.EditStr = AStoreXmlUtil.GetElementValue(xsElement, "editStr", "NULL ERROR");
                resultModel.EmailStr = AStoreXmlUtil.GetElementValue(xsElement, "emailStr", "NULL ERROR");
                resultModel.EmailSubscriptionStr = AStoreXmlUtil.GetElementValue(xsElement, "emailSubscriptionStr", "NULL ERROR");
                resultModel.EnterStr = AStoreXmlUtil.GetElementValue(xsElement, "enterStr", "NULL ERROR");
                resultModel.EnterYourOwnCouponStr = AStoreXmlUtil.GetElementValue(xsElement, "enterYourOwnCouponStr", "NULL ERROR");
                resultModel.EnterYourTitleOrIssue = AStoreXmlUtil.GetElementValue(xsElement, "enterYourTitleOrIssue", "NULL ERROR");
                // The left and right bundle texts are two separate keys. A document with only one
                // of them leaves the other at the fallback.
                resultModel.EventBundledLeftStr = AStoreXmlUtil.GetElementValue(xsElement, "eventBundledLeftStr", "NULL ERROR");
                resultModel.EventBundledRightStr = AStoreXmlUtil.GetElementValue(xsElement, "eventBundledRightStr", "NULL ERROR");
                resultModel.EventStr = AStoreXmlUtil.GetElementValue(xsElement, "eventStr", "NULL ERROR");
                // failedToInstall is separate from the later CInstallError key. The document must
                // supply each one.
                resultModel.FailedToInstall = AStoreXmlUtil.GetElementValue(xsElement, "failedToInstall", "NULL ERROR");
                resultModel.FamilySiteHeader = AStoreXmlUtil.GetElementValue(xsElement, "familySiteHeader", "NULL ERROR");
                resultModel.FileSizeStr = AStoreXmlUtil.GetElementValue(xsElement, "fileSizeStr", "NULL ERROR");
                resultModel.FirstNameStr = AStoreXmlUtil.GetElementValue(xsElement, "firstNameStr", "NULL ERROR");
                resultModel.FreeStr = AStoreXmlUtil.GetElementValue(xsElement, "freeStr", "NULL ERROR");
                resultModel.GetButtonStr = AStoreXmlUtil.GetElementValue(xsElement, "getButtonStr", "NULL ERROR");
                // The "a" after "have" is lowercase in the key, so an element named haveACouponStr
                // would not match.
                resultModel.HaveaCouponStr = AStoreXmlUtil.GetElementValue(xsElement, "haveaCouponStr", "NULL ERROR");
                resultModel.HighPriceStr = AStoreXmlUtil.GetElementValue(xsElement, "highPriceStr", "NULL ERROR");
                resultModel.ImageStr = AStoreXmlUtil.GetElementValue(xsElement, "imageStr", "NULL ERROR");
                // The key has a capital C after "in", so an element named incompatibleMsg would
                // fall back.
                resultModel.InCompatibleMsg = AStoreXmlUtil.GetElementValue(xsElement, "inCompatibleMsg", "NULL ERROR");
                // Link entries such as innovatorLink, privacyPolicyLink and siteMapLink are read
                // the same way as plain labels. A missing one also becomes "NULL ERROR", not an
                // empty string.
                resultModel.InnovatorLink = AStoreXmlUtil.GetElementValue(xsElement, "innovatorLink", "NULL ERROR");
                resultModel.InstallStr = AStoreXmlUtil.GetElementValue(xsElement, "installStr", "NULL ERROR");
                // The three "invalid" keys here have no suffix. invalidEmail is separate from the
                // later CInvalidEmail and CValideEmail keys.
                resultModel.InvalidCouponNumber = AStoreXmlUtil.GetElementValue(xsElement, "invalidCouponNumber", "NULL ERROR");
                resultModel.InvalidEmail = AStoreXmlUtil.GetElementValue(xsElement, "invalidEmail", "NULL ERROR");
                resultModel.InvalidPassword = AStoreXmlUtil.GetElementValue(xsElement, "invalidPassword", "NULL ERROR");
                resultModel.IssueCertificatesStr = AStoreXmlUtil.GetElementValue(xsElement, "issueCertificatesStr", "NULL ERROR");
                // The key "isuueNexpiryDateHeader" must match the element name letter for letter.
                // Correcting the spelling here alone would make every existing language document
                // miss this entry.
                resultModel.IsuueNexpiryDateHeader = AStoreXmlUtil.GetElementValue(xsElement, "isuueNexpiryDateHeader", "NULL ERROR");
                resultModel.LastNameStr = AStoreXmlUtil.GetElementValue(xsElement, "lastNameStr", "NULL ERROR");
                resultModel.LimitedOfferStr = AStoreXmlUtil.GetElementValue(xsElement, "limitedOfferStr", "NULL ERROR");
                // The "N" joins two labels inside one key name. The key is still looked up as a
                // single element.
                resultModel.ListPriceNPricePaidHeader = AStoreXmlUtil.GetElementValue(xsElement, "listPriceNPricePaidHeader", "NULL ERROR");
                resultModel.ListPriceStr = AStoreXmlUtil.GetElementValue(xsElement, "listPriceStr", "NULL ERROR");
                resultModel.ListSortByStr = AStoreXmlUtil.GetElementValue(xsElement, "listSortByStr", "NULL ERROR");
                resultModel.ListStr = AStoreXmlUtil.GetElementValue(xsElement, "listStr", "NULL ERROR");
                resultModel.LowPriceStr = AStoreXmlUtil.GetElementValue(xsElement, "lowPriceStr", "NULL ERROR");
                resultModel.ModeError = AStoreXmlUtil.GetElementValue(xsElement, "modeError", "NULL ERROR");
                resultModel.ModifyButtonStr = AStoreXmlUtil.GetElementValue(xsElement, "modifyButtonStr", "NULL ERROR");
                resultModel.ModifyPaymentStr = AStoreXmlUtil.GetElementValue(xsElement, "modifyPaymentStr", "NULL ERROR");
                resultModel.MostRecentStr = AStoreXmlUtil.GetElementValue(xsElement, "mostRecentStr", "NULL ERROR");
                // mrStr and msStr are two short keys, read independently of each other.
                resultModel.MrStr = AStoreXmlUtil.GetElementValue(xsElement, "mrStr", "NULL ERROR");
                resultModel.MsStr = AStoreXmlUtil.GetElementValue(xsElement, "msStr", "NULL ERROR");
                resultModel.MustAcceptTermsNConditions = AStoreXmlUtil.GetElementValue(xsElement, "mustAcceptTermsNConditions", "NULL ERROR");
                resultModel.MyCouponListHeader = AStoreXmlUtil.GetElementValue(xsElement, "myCouponListHeader", "NULL ERROR");
                // The two coupon-list no-item texts are separate keys from noItemDecStr and
                // noItemDecSubStr below, so each pair can carry its own wording.
                resultModel.MyCouponListNoItemDecStr = AStoreXmlUtil.GetElementValue(xsElement, "myCouponListNoItemDecStr", "NULL ERROR");
                resultModel.MyCouponListNoItemDecSubStr = AStoreXmlUtil.GetElementValue(xsElement, "myCouponListNoItemDecSubStr", "NULL ERROR");
                // The "p" in myprofileHeader is lowercase, unlike the capital H in myQnaHeader on
                // the next line. Each key must match its own casing.
                resultModel.MyprofileHeader = AStoreXmlUtil.GetElementValue(xsElement, "myprofileHeader", "NULL ERROR");
                resultModel.MyQnaHeader = AStoreXmlUtil.GetElementValue(xsElement, "myQnaHeader", "NULL ERROR");
                resultModel.MyRateStr = AStoreXmlUtil.GetElementValue(xsElement, "myRateStr", "NULL ERROR");
                resultModel.NameHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "nameHeaderStr", "NULL ERROR");
                resultModel.NewCouponRegistered = AStoreXmlUtil.GetElementValue(xsElement, "newCouponRegistered", "NULL ERROR");
                resultModel.NewPassStr = AStoreXmlUtil.GetElementValue(xsElement, "newPassStr", "NULL ERROR");
                resultModel.NoItemDecStr = AStoreXmlUtil.GetElementValue(xsElement, "noItemDecStr", "NULL ERROR");
                resultModel.NoItemDecSubStr = AStoreXmlUtil.GetElementValue(xsElement, "noItemDecSubStr", "NULL ERROR");
                resultModel.NoRegisteredPhone = AStoreXmlUtil.GetElementValue(xsElement, "noRegisteredPhone", "NULL ERROR");
                resultModel.NormalSellerNSizeHeader = AStoreXmlUtil.GetElementValue(xsElement, "normalSellerNSizeHeader", "NULL ERROR");
                resultModel.NoStr = AStoreXmlUtil.GetElementValue(xsElement, "noStr", "NULL ERROR");
                // The digits are part of the key name, not a value read from the document. The
                // element must be named "notInclude2000" exactly.
                resultModel.NotInclude2000 = AStoreXmlUtil.GetElementValue(xsElement, "notInclude2000", "NULL ERROR");
                // notregisteredStr has a lowercase r and is a different key from registeredStr
                // further down.
                resultModel.NotregisteredStr = AStoreXmlUtil.GetElementValue(xsElement, "notregisteredStr", "NULL ERROR");
                resultModel.NoValidCouponStr = AStoreXmlUtil.GetElementValue(xsElement, "noValidCouponStr", "NULL ERROR");
                resultModel.OkStr = AStoreXmlUtil.GetElementValue(xsElement, "okStr", "NULL ERROR");
                resultModel.OrderNoHeader = AStoreXmlUtil.GetElementValue(xsElement, "orderNoHeader", "NULL ERROR");
                resultModel.OrderTotalStr = AStoreXmlUtil.GetElementValue(xsElement, "orderTotalStr", "NULL ERROR");
                resultModel.PageStr = AStoreXmlUtil.GetElementValue(xsElement, "pageStr", "NULL ERROR");
                resultModel.PaidStr = AStoreXmlUtil.GetElementValue(xsElement, "paidStr", "NULL ERROR");
                resultModel.PasswordChanged = AStoreXmlUtil.GetElementValue(xsElement, "passwordChanged", "NULL ERROR");
                resultModel.PasswordStr = AStoreXmlUtil.GetElementValue(xsElement, "passwordStr", "NULL ERROR");
                resultModel.PaymentInformationStr = AStoreXmlUtil.GetElementValue(xsElement, "paymentInformationStr", "NULL ERROR");
                resultModel.PaymentMethodStr = AStoreXmlUtil.GetElementValue(xsElement, "paymentMethodStr", "NULL ERROR");
                resultModel.PersonalInformationStr = AStoreXmlUtil.GetElementValue(xsElement, "personalInformationStr", "NULL ERROR");
                resultModel.PriceHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "priceHeaderStr", "NULL ERROR");
                resultModel.PricePaidStr = AStoreXmlUtil.GetElementValue(xsElement, "pricePaidStr", "NULL ERROR");
                resultModel.PrintStr = AStoreXmlUtil.GetElementValue(xsElement, "printStr", "NULL ERROR");
                resultModel.PrivacyPolicyLink = AStoreXmlUtil.GetElementValue(xsElement, "privacyPolicyLink", "NULL ERROR");
                resultModel.PropertyStr = AStoreXmlUtil.GetElementValue(xsElement, "propertyStr", "NULL ERROR");
                // The key "purchaseAppluCouponStr" is read as spelled. The language documents must
                // carry the same spelling.
                resultModel.PurchaseAppluCouponStr = AStoreXmlUtil.GetElementValue(xsElement, "purchaseAppluCouponStr", "NULL ERROR");
                resultModel.PurchaseDateStr = AStoreXmlUtil.GetElementValue(xsElement, "purchaseDateStr", "NULL ERROR");
                resultModel.PurchaseHistoryHeader = AStoreXmlUtil.GetElementValue(xsElement, "purchaseHistoryHeader", "NULL ERROR");
                resultModel.PurchaseInformationStr = AStoreXmlUtil.GetElementValue(xsElement, "purchaseInformationStr", "NULL ERROR");
                resultModel.PurchaseNDiscountHeader = AStoreXmlUtil.GetElementValue(xsElement, "purchaseNDiscountHeader", "NULL ERROR");
                resultModel.PurchaseStr = AStoreXmlUtil.GetElementValue(xsElement, "purchaseStr", "NULL ERROR");
                resultModel.RateStr = AStoreXmlUtil.GetElementValue(xsElement, "rateStr", "NULL ERROR");
                // ratingalreadyRateErrMessageStr has a lowercase a after "rating", while the next
                // key has a capital R. Each must be spelled as written.
                resultModel.RatingalreadyRateErrMessageStr = AStoreXmlUtil.GetElementValue(xsElement, "ratingalreadyRateErrMessageStr", "NULL ERROR");
                resultModel.RatingRatedByTheBuyerErrMessageStr = AStoreXmlUtil.GetElementValue(xsElement, "ratingRatedByTheBuyerErrMessageStr", "NULL ERROR");
                resultModel.RatingRecordedStr = AStoreXmlUtil.GetElementValue(xsElement, "ratingRecordedStr", "NULL ERROR");
                resultModel.ReadyToUpdateStr = AStoreXmlUtil.GetElementValue(xsElement, "readyToUpdateStr", "NULL ERROR");
                resultModel.ReceiptDateStr = AStoreXmlUtil.GetElementValue(xsElement, "receiptDateStr", "NULL ERROR");
                resultModel.ReceiptHeader = AStoreXmlUtil.GetElementValue(xsElement, "receiptHeader", "NULL ERROR");
                resultModel.RecentDownLoadedComboStr = AStoreXmlUtil.GetElementValue(xsElement, "recentDownLoadedComboStr", "NULL ERROR");
                resultModel.RecentPurchasedStr = AStoreXmlUtil.GetElementValue(xsElement, "recentPurchasedStr", "NULL ERROR");
                resultModel.RecentUpdateStr = AStoreXmlUtil.GetElementValue(xsElement, "recentUpdateStr", "NULL ERROR");
                // regDateHeaderStr, regStr, registeredStr, registCouponHeader, registerCouponStr,
                // registerMyCouponStr and registerStr are seven distinct keys. A document that
                // merges any of them leaves the others at the fallback.
                resultModel.RegDateHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "regDateHeaderStr", "NULL ERROR");
                resultModel.RegStr = AStoreXmlUtil.GetElementValue(xsElement, "regStr", "NULL ERROR");
                resultModel.RegisteredStr = AStoreXmlUtil.GetElementValue(xsElement, "registeredStr", "NULL ERROR");
                resultModel.RegistCouponHeader = AStoreXmlUtil.GetElementValue(xsElement, "registCouponHeader", "NULL ERROR");
                resultModel.RegisterCouponStr = AStoreXmlUtil.GetElementValue(xsElement, "registerCouponStr", "NULL ERROR");
                resultModel.RegisterMyCouponStr = AStoreXmlUtil.GetElementValue(xsElement, "registerMyCouponStr", "NULL ERROR");
                resultModel.RegisterStr = AStoreXmlUtil.GetElementValue(xsElement, "registerStr", "NULL ERROR");
                resultModel.RemoveStr = AStoreXmlUtil.GetElementValue(xsElement, "removeStr", "NULL ERROR");
                resultModel.ReplyStr = AStoreXmlUtil.GetElementValue(xsElement, "replyStr", "NULL ERROR");
                resultModel.RecentDownLoadedComboStr = AStoreXmlUtil.GetElementValue(xsElement, "recentDownLoadedComboStr", "NULL ERROR");
                // The key "screeShotStr" is matched as written. A document that spells it
                // differently gets the "NULL ERROR" fallback for this property.
                resultModel.ScreeShotStr = AStoreXmlUtil.GetElementValue(xsElement, "screeShotStr", "NULL ERROR");
                resultModel.SearchResultTitleStr = AStoreXmlUtil.GetElementValue(xsElement, "searchResultTitleStr", "NULL ERROR");
                resultModel.SeeAllButtonStr = AStoreXmlUtil.GetElementValue(xsElement, "seeAllButtonStr", "NULL ERROR");
                resultModel.SelectCategoryStr = AStoreXmlUtil.GetElementValue(xsElement, "selectCategoryStr", "NULL ERROR");
                resultModel.SellerHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "sellerHeaderStr", "NULL ERROR");
                resultModel.ShareViaEmailStr = AStoreXmlUtil.GetElementValue(xsElement, "shareViaEmailStr", "NULL ERROR");
                resultModel.SiteMapLink = AStoreXmlUtil.GetElementValue(xsElement, "siteMapLink", "NULL ERROR");
                resultModel.SpecialDiscountChanceStr = AStoreXmlUtil.GetElementValue(xsElement, "specialDiscountChanceStr", "NULL ERROR");
                resultModel.StatusHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "statusHeaderStr", "NULL ERROR");
                resultModel.SubmitStr = AStoreXmlUtil.GetElementValue(xsElement, "submitStr", "NULL ERROR");
                resultModel.TitleHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "titleHeaderStr", "NULL ERROR");
                resultModel.TitleNCategoryHeader = AStoreXmlUtil.GetElementValue(xsElement, "titleNCategoryHeader", "NULL ERROR");
                resultModel.UpdatePurchaseStr = AStoreXmlUtil.GetElementValue(xsElement, "updatePurchaseStr", "NULL ERROR");
                resultModel.UpdateStr = AStoreXmlUtil.GetElementValue(xsElement, "updateStr", "NULL ERROR");
                // versionStr is separate from downLoadVersionStr, so each must appear in the
                // document.
                resultModel.VersionStr = AStoreXmlUtil.GetElementValue(xsElement, "versionStr", "NULL ERROR");
                resultModel.ViewCompatibilityListStr = AStoreXmlUtil.GetElementValue(xsElement, "viewCompatibilityListStr", "NULL ERROR");
                resultModel.ViewEligibleStr = AStoreXmlUtil.GetElementValue(xsElement, "viewEligibleStr", "NULL ERROR");
                resultModel.ViewMyCouponStr = AStoreXmlUtil.GetElementValue(xsElement, "viewMyCouponStr", "NULL ERROR");
                resultModel.WishListHeaderStr = AStoreXmlUtil.GetElementValue(xsElement, "wishListHeaderStr", "NULL ERROR");
                // This is the last key of the alphabetical run. yesStr and noStr are read
                // independently.
                resultModel.YesStr = AStoreXmlUtil.GetElementValue(xsElement, "yesStr", "NULL ERROR");
                // From here the order no longer follows the alphabet. Order has no effect on the
                // result, because each assignment reads its own key independently of the others.
                // The only visible effect of order is which properties already show new text while
                // the load is still running.
                resultModel.SettingCurrentStoreStr = AStoreXmlUtil.GetElementValue(xsElement, "settingCurrentStoreStr", "NULL ERROR");
                // The key "becomaParterStr" is matched exactly as spelled here and in the property
                // name.
                resultModel.BecomaParterStr = AStoreXmlUtil.GetElementValue(xsElement, "becomaParterStr", "NULL ERROR");
                // These later keys follow the same rule as the main block: appsTvLink fills
                // AppsTvLink.
                resultModel.AppsTvLink = AStoreXmlUtil.GetElementValue(xsElement, "appsTvLink", "NULL ERROR");
                resultModel.MobileDeviceLink = AStoreXmlUtil.GetElementValue(xsElement, "mobileDeviceLink", "NULL ERROR");
                resultModel.SelectPhoneStr = AStoreXmlUtil.GetElementValue(xsElement, "selectPhoneStr", "NULL ERROR");
                resultModel.MyDownloadsStr = AStoreXmlUtil.GetElementValue(xsElement, "myDownloadsStr", "NULL ERROR");
                // goToMyDownloadsStr is its own entry and does not reuse the text of
                // myDownloadsStr.
                resultModel.GoToMyDownloadsStr = AStoreXmlUtil.GetElementValue(xsElement, "goToMyDownloadsStr", "NULL ERROR");
                resultModel.InstallingStr = AStoreXmlUtil.GetElementValue(xsElement, "installingStr", "NULL ERROR");
                // errorStr is an ordinary label. It has nothing to do with the "NULL ERROR"
                // fallback, which is used only when a key is absent.
                resultModel.ErrorStr = AStoreXmlUtil.GetElementValue(xsElement, "errorStr", "NULL ERROR");
                resultModel.SupportStr = AStoreXmlUtil.GetElementValue(xsElement, "supportStr", "NULL ERROR");
                resultModel.UserGuideStr = AStoreXmlUtil.GetElementValue(xsElement, "userGuideStr", "NULL ERROR");
                // faqStr is all lowercase before "Str", so an element named FAQStr would not
                // match.
                resultModel.FaqStr = AStoreXmlUtil.GetElementValue(xsElement, "faqStr", "NULL ERROR");
                resultModel.NoticeStr = AStoreXmlUtil.GetElementValue(xsElement, "noticeStr", "NULL ERROR");
                resultModel.OnlineSupportStr = AStoreXmlUtil.GetElementValue(xsElement, "onlineSupportStr", "NULL ERROR");
                // partnerDeveloper has no suffix and is read as written.
                resultModel.PartnerDeveloper = AStoreXmlUtil.GetElementValue(xsElement, "partnerDeveloper", "NULL ERROR");
                resultModel.ReleasedStr = AStoreXmlUtil.GetElementValue(xsElement, "releasedStr", "NULL ERROR");
                resultModel.ViewPurchaseHistoryStr = AStoreXmlUtil.GetElementValue(xsElement, "viewPurchaseHistoryStr", "NULL ERROR");
                resultModel.MyDownloadTopAreaStr = AStoreXmlUtil.GetElementValue(xsElement, "myDownloadTopAreaStr", "NULL ERROR");
                resultModel.MyPageStr = AStoreXmlUtil.GetElementValue(xsElement, "myPageStr", "NULL ERROR");
                // signInStr, signOutStr and signUpStr are separate from the later CSignUpIntro
                // keys and from CSFCSignInDescription.
                resultModel.SignInStr = AStoreXmlUtil.GetElementValue(xsElement, "signInStr", "NULL ERROR");
                resultModel.SignOutStr = AStoreXmlUtil.GetElementValue(xsElement, "signOutStr", "NULL ERROR");
                resultModel.SignUpStr = AStoreXmlUtil.GetElementValue(xsElement, "signUpStr", "NULL ERROR");
                // Keys in this group start with a capital "C" and are identical to their property
                // names, with no lowercasing of the first letter. Because XML names are
                // case-sensitive, a document element named "cAdditionalInfo" would not match and
                // would give the fallback text.
                resultModel.CAdditionalInfo = AStoreXmlUtil.GetElementValue(xsElement, "CAdditionalInfo", "NULL ERROR");
                // CAddToWishlist has a lowercase l, while wishListHeaderStr above has a capital L.
                // Each key must match its own spelling.
                resultModel.CAddToWishlist = AStoreXmlUtil.GetElementValue(xsElement, "CAddToWishlist", "NULL ERROR");
                // The key "CAllFieldMullFill" is read exactly as written. This entry is separate
                // from "allRequiredFieldMustFill" above, so each has its own element and its own
                // fallback.
                resultModel.CAllFieldMullFill = AStoreXmlUtil.GetElementValue(xsElement, "CAllFieldMullFill", "NULL ERROR");
                // The "n" in CAppDoesnotExist is lowercase, and the element must use the same
                // casing.
                resultModel.CAppDoesnotExist = AStoreXmlUtil.GetElementValue(xsElement, "CAppDoesnotExist", "NULL ERROR");
                resultModel.CAppInstallDesc = AStoreXmlUtil.GetElementValue(xsElement, "CAppInstallDesc", "NULL ERROR");
                resultModel.CApplication = AStoreXmlUtil.GetElementValue(xsElement, "CApplication", "NULL ERROR");
                resultModel.CAutoLogin = AStoreXmlUtil.GetElementValue(xsElement, "CAutoLogin", "NULL ERROR");
                resultModel.CCannotUseSpecialChars = AStoreXmlUtil.GetElementValue(xsElement, "CCannotUseSpecialChars", "NULL ERROR");
                // CChangeCountryMsg is a different key from changeConuntryMsg above. A document
                // needs both elements to fill both properties.
                resultModel.CChangeCountryMsg = AStoreXmlUtil.GetElementValue(xsElement, "CChangeCountryMsg", "NULL ERROR");
                // The underscore is part of the element name. "CCHP_Msg1" and "CCHPMsg1" are
                // different keys.
                resultModel.CCHP_Msg1 = AStoreXmlUtil.GetElementValue(xsElement, "CCHP_Msg1", "NULL ERROR");
                // Each numbered key is looked up by its full name. A document with only CCHP_Msg2
                // fills CCHP_Msg2 and leaves CCHP_Msg1 at the fallback, and nothing shifts into
                // the empty slot.
                resultModel.CCHP_Msg2 = AStoreXmlUtil.GetElementValue(xsElement, "CCHP_Msg2", "NULL ERROR");
                resultModel.CCHP_Subtitle = AStoreXmlUtil.GetElementValue(xsElement, "CCHP_Subtitle", "NULL ERROR");
                // "PW" is in capitals in this key, as in CFindPW and CGetPW below.
                resultModel.CCHP_TempPW = AStoreXmlUtil.GetElementValue(xsElement, "CCHP_TempPW", "NULL ERROR");
                resultModel.CConfirm = AStoreXmlUtil.GetElementValue(xsElement, "CConfirm", "NULL ERROR");
                resultModel.CConnectPhone = AStoreXmlUtil.GetElementValue(xsElement, "CConnectPhone", "NULL ERROR");
                resultModel.CConnectPhoneToInstall = AStoreXmlUtil.GetElementValue(xsElement, "CConnectPhoneToInstall", "NULL ERROR");
                // "CDefaultPhoneDiscription" and "CDefaultPhoneDiscription2" are two separate
                // keys. A document must provide both, or the one it lacks shows the fallback text.
                resultModel.CDefaultPhoneDiscription = AStoreXmlUtil.GetElementValue(xsElement, "CDefaultPhoneDiscription", "NULL ERROR");
                resultModel.CDefaultPhoneDiscription2 = AStoreXmlUtil.GetElementValue(xsElement, "CDefaultPhoneDiscription2", "NULL ERROR");
                resultModel.CDelAppsTitle = AStoreXmlUtil.GetElementValue(xsElement, "CDelAppsTitle", "NULL ERROR");
                resultModel.CDeleteCommentConfirm = AStoreXmlUtil.GetElementValue(xsElement, "CDeleteCommentConfirm", "NULL ERROR");
                resultModel.CDirectInput = AStoreXmlUtil.GetElementValue(xsElement, "CDirectInput", "NULL ERROR");
                resultModel.CDisclaimerCheck = AStoreXmlUtil.GetElementValue(xsElement, "CDisclaimerCheck", "NULL ERROR");
                resultModel.CDisclaimerTitle = AStoreXmlUtil.GetElementValue(xsElement, "CDisclaimerTitle", "NULL ERROR");
                resultModel.CDownloadComplete = AStoreXmlUtil.GetElementValue(xsElement, "CDownloadComplete", "NULL ERROR");
                resultModel.CDownloading = AStoreXmlUtil.GetElementValue(xsElement, "CDownloading", "NULL ERROR");
                // The spelling "Discription" matches the CDefaultPhoneDiscription keys above. This
                // entry is separate from viewEligibleStr.
                resultModel.CEligibleItemDiscription = AStoreXmlUtil.GetElementValue(xsElement, "CEligibleItemDiscription", "NULL ERROR");
                // The "b" in "Canbe" is lowercase, and the element must use the same casing.
                resultModel.CEmailCanbeMembershipID = AStoreXmlUtil.GetElementValue(xsElement, "CEmailCanbeMembershipID", "NULL ERROR");
                resultModel.CEmailPWInvalid = AStoreXmlUtil.GetElementValue(xsElement, "CEmailPWInvalid", "NULL ERROR");
                // CEmailSubscription is separate from emailSubscriptionStr above, and each has its
                // own fallback.
                resultModel.CEmailSubscription = AStoreXmlUtil.GetElementValue(xsElement, "CEmailSubscription", "NULL ERROR");
                // CEnterOwnCouponNumber is separate from enterYourOwnCouponStr above.
                resultModel.CEnterOwnCouponNumber = AStoreXmlUtil.GetElementValue(xsElement, "CEnterOwnCouponNumber", "NULL ERROR");
                resultModel.CExpiryDate = AStoreXmlUtil.GetElementValue(xsElement, "CExpiryDate", "NULL ERROR");
                resultModel.CFileError = AStoreXmlUtil.GetElementValue(xsElement, "CFileError", "NULL ERROR");
                resultModel.CFindAgain = AStoreXmlUtil.GetElementValue(xsElement, "CFindAgain", "NULL ERROR");
                // The CFind keys are five separate entries. CFindEmailPW is not built from
                // CFindEmail and CFindPW; it needs its own element.
                resultModel.CFindEmail = AStoreXmlUtil.GetElementValue(xsElement, "CFindEmail", "NULL ERROR");
                resultModel.CFindEmailFailure = AStoreXmlUtil.GetElementValue(xsElement, "CFindEmailFailure", "NULL ERROR");
                resultModel.CFindEmailPW = AStoreXmlUtil.GetElementValue(xsElement, "CFindEmailPW", "NULL ERROR");
                resultModel.CFindPW = AStoreXmlUtil.GetElementValue(xsElement, "CFindPW", "NULL ERROR");
                resultModel.CFindPWIntro = AStoreXmlUtil.GetElementValue(xsElement, "CFindPWIntro", "NULL ERROR");
                resultModel.CGenderTitle = AStoreXmlUtil.GetElementValue(xsElement, "CGenderTitle", "NULL ERROR");
                resultModel.CGetPW = AStoreXmlUtil.GetElementValue(xsElement, "CGetPW", "NULL ERROR");
                // CID is a complete three-letter key in capitals, so an element named cid or CId
                // would not match.
                resultModel.CID = AStoreXmlUtil.GetElementValue(xsElement, "CID", "NULL ERROR");
                resultModel.CInsertComment = AStoreXmlUtil.GetElementValue(xsElement, "CInsertComment", "NULL ERROR");
                resultModel.CInstallComplete = AStoreXmlUtil.GetElementValue(xsElement, "CInstallComplete", "NULL ERROR");
                resultModel.CInstallError = AStoreXmlUtil.GetElementValue(xsElement, "CInstallError", "NULL ERROR");
                // "CInvalidEmail" and "invalidEmail" differ only in the first letter and casing.
                // They are distinct elements that fill distinct properties.
                resultModel.CInvalidEmail = AStoreXmlUtil.GetElementValue(xsElement, "CInvalidEmail", "NULL ERROR");
                resultModel.CInvalidInfo = AStoreXmlUtil.GetElementValue(xsElement, "CInvalidInfo", "NULL ERROR");
                // The three numbered update descriptions are read one by one, not in a loop, so
                // adding a fourth means adding both a property and a line.
                resultModel.CLiveUpdateDesc1 = AStoreXmlUtil.GetElementValue(xsElement, "CLiveUpdateDesc1", "NULL ERROR");
                resultModel.CLiveUpdateDesc2 = AStoreXmlUtil.GetElementValue(xsElement, "CLiveUpdateDesc2", "NULL ERROR");
                resultModel.CLiveUpdateDesc3 = AStoreXmlUtil.GetElementValue(xsElement, "CLiveUpdateDesc3", "NULL ERROR");
                resultModel.CModifyComment = AStoreXmlUtil.GetElementValue(xsElement, "CModifyComment", "NULL ERROR");
                resultModel.CModifyProfileConfirmMsg = AStoreXmlUtil.GetElementValue(xsElement, "CModifyProfileConfirmMsg", "NULL ERROR");
                // "CMustAcceptTermsNConditions" is read separately from
                // "mustAcceptTermsNConditions" above. Each needs its own element in the document.
                resultModel.CMustAcceptTermsNConditions = AStoreXmlUtil.GetElementValue(xsElement, "CMustAcceptTermsNConditions", "NULL ERROR");
                resultModel.CNetworkError = AStoreXmlUtil.GetElementValue(xsElement, "CNetworkError", "NULL ERROR");
                // CNetworkErrorDesc is separate from CNetworkError, so a document can carry a
                // title without its description.
                resultModel.CNetworkErrorDesc = AStoreXmlUtil.GetElementValue(xsElement, "CNetworkErrorDesc", "NULL ERROR");
                resultModel.CNewPWInfo = AStoreXmlUtil.GetElementValue(xsElement, "CNewPWInfo", "NULL ERROR");
                resultModel.CNewPWSent = AStoreXmlUtil.GetElementValue(xsElement, "CNewPWSent", "NULL ERROR");
                // The key "CNomalError" is matched as spelled, in line with the property name.
                resultModel.CNomalError = AStoreXmlUtil.GetElementValue(xsElement, "CNomalError", "NULL ERROR");
                resultModel.CNoSelectedApp = AStoreXmlUtil.GetElementValue(xsElement, "CNoSelectedApp", "NULL ERROR");
                resultModel.CNoSupportPhone = AStoreXmlUtil.GetElementValue(xsElement, "CNoSupportPhone", "NULL ERROR");
                resultModel.CNotSupportConnDevice = AStoreXmlUtil.GetElementValue(xsElement, "CNotSupportConnDevice", "NULL ERROR");
                // The CODC keys start with a run of capitals, and the case of every letter counts
                // in the match.
                resultModel.CODCSignUpIntro = AStoreXmlUtil.GetElementValue(xsElement, "CODCSignUpIntro", "NULL ERROR");
                resultModel.CODCUpdateNow = AStoreXmlUtil.GetElementValue(xsElement, "CODCUpdateNow", "NULL ERROR");
                resultModel.CPhoneIsInInstallationProcess = AStoreXmlUtil.GetElementValue(xsElement, "CPhoneIsInInstallationProcess", "NULL ERROR");
                resultModel.CPlzEnterNameNBirthday = AStoreXmlUtil.GetElementValue(xsElement, "CPlzEnterNameNBirthday", "NULL ERROR");
                resultModel.CPlzRegisterCard = AStoreXmlUtil.GetElementValue(xsElement, "CPlzRegisterCard", "NULL ERROR");
                resultModel.CPrintingReceipt = AStoreXmlUtil.GetElementValue(xsElement, "CPrintingReceipt", "NULL ERROR");
                resultModel.CPropFileType = AStoreXmlUtil.GetElementValue(xsElement, "CPropFileType", "NULL ERROR");
                resultModel.CPropImportDate = AStoreXmlUtil.GetElementValue(xsElement, "CPropImportDate", "NULL ERROR");
                resultModel.CPropInstallDate = AStoreXmlUtil.GetElementValue(xsElement, "CPropInstallDate", "NULL ERROR");
                resultModel.CPropPurchaseAccount = AStoreXmlUtil.GetElementValue(xsElement, "CPropPurchaseAccount", "NULL ERROR");
                resultModel.CPurchaseNPayment = AStoreXmlUtil.GetElementValue(xsElement, "CPurchaseNPayment", "NULL ERROR");
                resultModel.CReceiptSentEmail = AStoreXmlUtil.GetElementValue(xsElement, "CReceiptSentEmail", "NULL ERROR");
                resultModel.CRememberEmail = AStoreXmlUtil.GetElementValue(xsElement, "CRememberEmail", "NULL ERROR");
                resultModel.CSearch = AStoreXmlUtil.GetElementValue(xsElement, "CSearch", "NULL ERROR");
                // CSearchSummaryDesc is separate from CSearch above and from searchResultTitleStr.
                resultModel.CSearchSummaryDesc = AStoreXmlUtil.GetElementValue(xsElement, "CSearchSummaryDesc", "NULL ERROR");
                resultModel.CSelectACoupon = AStoreXmlUtil.GetElementValue(xsElement, "CSelectACoupon", "NULL ERROR");
                resultModel.CSelectDefaultPhone = AStoreXmlUtil.GetElementValue(xsElement, "CSelectDefaultPhone", "NULL ERROR");
                resultModel.CSelectYourPhone = AStoreXmlUtil.GetElementValue(xsElement, "CSelectYourPhone", "NULL ERROR");
                resultModel.CServiceUnstable = AStoreXmlUtil.GetElementValue(xsElement, "CServiceUnstable", "NULL ERROR");
                resultModel.CSFCLoginIntro = AStoreXmlUtil.GetElementValue(xsElement, "CSFCLoginIntro", "NULL ERROR");
                resultModel.CSFCSignInDescription = AStoreXmlUtil.GetElementValue(xsElement, "CSFCSignInDescription", "NULL ERROR");
                resultModel.CShowAll = AStoreXmlUtil.GetElementValue(xsElement, "CShowAll", "NULL ERROR");
                resultModel.CSignUpCongratulationsMsg = AStoreXmlUtil.GetElementValue(xsElement, "CSignUpCongratulationsMsg", "NULL ERROR");
                // CSignUpIntro1 to CSignUpIntro4 are four separate keys. A document with only
                // three of them leaves the missing one showing the fallback.
                resultModel.CSignUpIntro1 = AStoreXmlUtil.GetElementValue(xsElement, "CSignUpIntro1", "NULL ERROR");
                resultModel.CSignUpIntro2 = AStoreXmlUtil.GetElementValue(xsElement, "CSignUpIntro2", "NULL ERROR");
                resultModel.CSignUpIntro3 = AStoreXmlUtil.GetElementValue(xsElement, "CSignUpIntro3", "NULL ERROR");
                resultModel.CSignUpIntro4 = AStoreXmlUtil.GetElementValue(xsElement, "CSignUpIntro4", "NULL ERROR");
                resultModel.CSpecialCharError = AStoreXmlUtil.GetElementValue(xsElement, "CSpecialCharError", "NULL ERROR");
                // CStore, CStoreInfo and CStoreInformationDescription are three distinct keys.
                // Sharing a prefix does not make one fill another.
                resultModel.CStore = AStoreXmlUtil.GetElementValue(xsElement, "CStore", "NULL ERROR");
                resultModel.CStoreInfo = AStoreXmlUtil.GetElementValue(xsElement, "CStoreInfo", "NULL ERROR");
                resultModel.CStoreInformationDescription = AStoreXmlUtil.GetElementValue(xsElement, "CStoreInformationDescription", "NULL ERROR");
                resultModel.CSuccessfullyRegistered = AStoreXmlUtil.GetElementValue(xsElement, "CSuccessfullyRegistered", "NULL ERROR");
                // CTermsNConditions is separate from CMustAcceptTermsNConditions and from
                // CTermsNConditionsDescription_Full.
                resultModel.CTermsNConditions = AStoreXmlUtil.GetElementValue(xsElement, "CTermsNConditions", "NULL ERROR");
                // The underscore and the "_Full" suffix are part of the element name and must
                // appear exactly so in the document.
                resultModel.CTermsNConditionsDescription_Full = AStoreXmlUtil.GetElementValue(xsElement, "CTermsNConditionsDescription_Full", "NULL ERROR");
                // CValideEmail, with an "e" after "Valid", is a different key from CInvalidEmail
                // and invalidEmail.
                resultModel.CValideEmail = AStoreXmlUtil.GetElementValue(xsElement, "CValideEmail", "NULL ERROR");
                // This key has a lowercase second letter, "Cwarning". It must be written the same
                // way in the document, or it falls back.
                resultModel.Cwarning = AStoreXmlUtil.GetElementValue(xsElement, "Cwarning", "NULL ERROR");
                // This is the last key in the C group before the numbered keys start.
                resultModel.CWelcome = AStoreXmlUtil.GetElementValue(xsElement, "CWelcome", "NULL ERROR");

                // The numbered group reads only the numbers listed here, and the sequence has
                // gaps, for example 002 is followed by 015. An element in the document with an
                // unlisted number, such as "AQuavilorApps003", is ignored. Adding one requires
                // both a new property on the model and a new line here. The three-digit zero
                // padding is part of the name, so "AQuavilorApps1" does not match
                // "AQuavilorApps001".
                resultModel.AQuavilorApps001 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps001", "NULL ERROR");
                // The numbered keys keep their capital A, so, unlike the main block, their element
                // names are the same as their property names.
                resultModel.AQuavilorApps002 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps002", "NULL ERROR");
                resultModel.AQuavilorApps015 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps015", "NULL ERROR");
                resultModel.AQuavilorApps022 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps022", "NULL ERROR");
                resultModel.AQuavilorApps023 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps023", "NULL ERROR");
                resultModel.AQuavilorApps026 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps026", "NULL ERROR");
                resultModel.AQuavilorApps027 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps027", "NULL ERROR");
                resultModel.AQuavilorApps028 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps028", "NULL ERROR");
                resultModel.AQuavilorApps029 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps029", "NULL ERROR");
                // Between 029 and 036 no key is read, so elements numbered 030 to 035 are ignored.
                resultModel.AQuavilorApps036 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps036", "NULL ERROR");
                resultModel.AQuavilorApps040 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps040", "NULL ERROR");
                resultModel.AQuavilorApps048 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps048", "NULL ERROR");
                resultModel.AQuavilorApps053 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps053", "NULL ERROR");
                resultModel.AQuavilorApps054 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps054", "NULL ERROR");
                resultModel.AQuavilorApps057 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps057", "NULL ERROR");
                resultModel.AQuavilorApps063 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps063", "NULL ERROR");
                resultModel.AQuavilorApps067 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps067", "NULL ERROR");
                resultModel.AQuavilorApps068 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps068", "NULL ERROR");
                // The next key after 077 is 091, so 078 to 090 are not loaded.
                resultModel.AQuavilorApps077 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps077", "NULL ERROR");
                resultModel.AQuavilorApps091 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps091", "NULL ERROR");
                resultModel.AQuavilorApps092 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps092", "NULL ERROR");
                resultModel.AQuavilorApps102 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps102", "NULL ERROR");
                resultModel.AQuavilorApps106 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps106", "NULL ERROR");
                resultModel.AQuavilorApps110 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps110", "NULL ERROR");
                // 116 to 120 are read as an unbroken run.
                resultModel.AQuavilorApps116 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps116", "NULL ERROR");
                resultModel.AQuavilorApps117 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps117", "NULL ERROR");
                resultModel.AQuavilorApps118 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps118", "NULL ERROR");
                resultModel.AQuavilorApps119 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps119", "NULL ERROR");
                resultModel.AQuavilorApps120 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps120", "NULL ERROR");
                resultModel.AQuavilorApps125 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps125", "NULL ERROR");
                resultModel.AQuavilorApps126 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps126", "NULL ERROR");
                resultModel.AQuavilorApps127 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps127", "NULL ERROR");
                resultModel.AQuavilorApps128 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps128", "NULL ERROR");
                resultModel.AQuavilorApps129 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps129", "NULL ERROR");
                // Only odd numbers are read from 131 to 139, so 130, 132, 134, 136 and 138 are not
                // loaded.
                resultModel.AQuavilorApps131 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps131", "NULL ERROR");
                resultModel.AQuavilorApps133 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps133", "NULL ERROR");
                resultModel.AQuavilorApps135 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps135", "NULL ERROR");
                resultModel.AQuavilorApps137 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps137", "NULL ERROR");
                resultModel.AQuavilorApps139 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps139", "NULL ERROR");
                // 140 to 144 form a full run, followed by a jump to 147.
                resultModel.AQuavilorApps140 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps140", "NULL ERROR");
                resultModel.AQuavilorApps141 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps141", "NULL ERROR");
                resultModel.AQuavilorApps142 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps142", "NULL ERROR");
                resultModel.AQuavilorApps143 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps143", "NULL ERROR");
                resultModel.AQuavilorApps144 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps144", "NULL ERROR");
                resultModel.AQuavilorApps147 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps147", "NULL ERROR");
                resultModel.AQuavilorApps148 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps148", "NULL ERROR");
                resultModel.AQuavilorApps149 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps149", "NULL ERROR");
                resultModel.AQuavilorApps150 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps150", "NULL ERROR");
                // 152 and 154 are read, while 151 and 153 are skipped.
                resultModel.AQuavilorApps152 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps152", "NULL ERROR");
                resultModel.AQuavilorApps154 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps154", "NULL ERROR");
                // From 157 the run is unbroken up to 167, then 168 is skipped.
                resultModel.AQuavilorApps157 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps157", "NULL ERROR");
                resultModel.AQuavilorApps158 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps158", "NULL ERROR");
                resultModel.AQuavilorApps159 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps159", "NULL ERROR");
                resultModel.AQuavilorApps160 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps160", "NULL ERROR");
                resultModel.AQuavilorApps161 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps161", "NULL ERROR");
                resultModel.AQuavilorApps162 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps162", "NULL ERROR");
                resultModel.AQuavilorApps163 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps163", "NULL ERROR");
                resultModel.AQuavilorApps164 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps164", "NULL ERROR");
                resultModel.AQuavilorApps165 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps165", "NULL ERROR");
                resultModel.AQuavilorApps166 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps166", "NULL ERROR");
                resultModel.AQuavilorApps167 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps167", "NULL ERROR");
                resultModel.AQuavilorApps169 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps169", "NULL ERROR");
                resultModel.AQuavilorApps170 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps170", "NULL ERROR");
                resultModel.AQuavilorApps171 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps171", "NULL ERROR");
                resultModel.AQuavilorApps172 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps172", "NULL ERROR");
                resultModel.AQuavilorApps173 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps173", "NULL ERROR");
                // After 173 the next key is 176, and after 177 it is 181.
                resultModel.AQuavilorApps176 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps176", "NULL ERROR");
                resultModel.AQuavilorApps177 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps177", "NULL ERROR");
                resultModel.AQuavilorApps181 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps181", "NULL ERROR");
                resultModel.AQuavilorApps182 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps182", "NULL ERROR");
                // 183 is skipped; from 184 every number up to 199 is read.
                resultModel.AQuavilorApps184 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps184", "NULL ERROR");
                resultModel.AQuavilorApps185 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps185", "NULL ERROR");
                resultModel.AQuavilorApps186 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps186", "NULL ERROR");
                resultModel.AQuavilorApps187 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps187", "NULL ERROR");
                resultModel.AQuavilorApps188 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps188", "NULL ERROR");
                resultModel.AQuavilorApps189 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps189", "NULL ERROR");
                resultModel.AQuavilorApps190 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps190", "NULL ERROR");
                resultModel.AQuavilorApps191 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps191", "NULL ERROR");
                resultModel.AQuavilorApps192 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps192", "NULL ERROR");
                resultModel.AQuavilorApps193 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps193", "NULL ERROR");
                resultModel.AQuavilorApps194 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps194", "NULL ERROR");
                resultModel.AQuavilorApps195 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps195", "NULL ERROR");
                resultModel.AQuavilorApps196 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps196", "NULL ERROR");
                resultModel.AQuavilorApps197 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps197", "NULL ERROR");
                resultModel.AQuavilorApps198 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps198", "NULL ERROR");
                resultModel.AQuavilorApps199 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps199", "NULL ERROR");
                // After 199 the keys jump to 203 and then to 208.
                resultModel.AQuavilorApps203 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps203", "NULL ERROR");
                resultModel.AQuavilorApps208 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps208", "NULL ERROR");
                // 211 to 220 are read as an unbroken run.
                resultModel.AQuavilorApps211 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps211", "NULL ERROR");
                resultModel.AQuavilorApps212 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps212", "NULL ERROR");
                resultModel.AQuavilorApps213 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps213", "NULL ERROR");
                resultModel.AQuavilorApps214 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps214", "NULL ERROR");
                resultModel.AQuavilorApps215 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps215", "NULL ERROR");
                resultModel.AQuavilorApps216 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps216", "NULL ERROR");
                resultModel.AQuavilorApps217 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps217", "NULL ERROR");
                resultModel.AQuavilorApps218 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps218", "NULL ERROR");
                resultModel.AQuavilorApps219 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps219", "NULL ERROR");
                resultModel.AQuavilorApps220 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps220", "NULL ERROR");
                // Here only even numbers are read: 222, 224 and 226.
                resultModel.AQuavilorApps222 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps222", "NULL ERROR");
                resultModel.AQuavilorApps224 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps224", "NULL ERROR");
                resultModel.AQuavilorApps226 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps226", "NULL ERROR");
                // 227 to 232 are read in full, and then 233 is skipped.
                resultModel.AQuavilorApps227 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps227", "NULL ERROR");
                resultModel.AQuavilorApps228 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps228", "NULL ERROR");
                resultModel.AQuavilorApps229 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps229", "NULL ERROR");
                resultModel.AQuavilorApps230 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps230", "NULL ERROR");
                resultModel.AQuavilorApps231 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps231", "NULL ERROR");
                resultModel.AQuavilorApps232 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps232", "NULL ERROR");
                // From 234 the run goes unbroken to 241, then jumps to 244.
                resultModel.AQuavilorApps234 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps234", "NULL ERROR");
                resultModel.AQuavilorApps235 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps235", "NULL ERROR");
                resultModel.AQuavilorApps236 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps236", "NULL ERROR");
                resultModel.AQuavilorApps237 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps237", "NULL ERROR");
                resultModel.AQuavilorApps238 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps238", "NULL ERROR");
                resultModel.AQuavilorApps239 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps239", "NULL ERROR");
                resultModel.AQuavilorApps240 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps240", "NULL ERROR");
                resultModel.AQuavilorApps241 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps241", "NULL ERROR");
                resultModel.AQuavilorApps244 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps244", "NULL ERROR");
                resultModel.AQuavilorApps245 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps245", "NULL ERROR");
                resultModel.AQuavilorApps246 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps246", "NULL ERROR");
                resultModel.AQuavilorApps247 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps247", "NULL ERROR");
                resultModel.AQuavilorApps248 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps248", "NULL ERROR");
                // The numbers jump from 248 to 255 here. Keys in that gap are not read, even if a
                // document contains them.
                resultModel.AQuavilorApps255 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps255", "NULL ERROR");
                resultModel.AQuavilorApps256 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps256", "NULL ERROR");
                resultModel.AQuavilorApps257 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps257", "NULL ERROR");
                resultModel.AQuavilorApps258 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps258", "NULL ERROR");
                // 259 is skipped between 258 and 260.
                resultModel.AQuavilorApps260 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps260", "NULL ERROR");
                resultModel.AQuavilorApps261 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps261", "NULL ERROR");
                resultModel.AQuavilorApps262 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps262", "NULL ERROR");
                resultModel.AQuavilorApps263 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps263", "NULL ERROR");
                // After 263 the next key is 268, so 264 to 267 are not loaded.
                resultModel.AQuavilorApps268 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps268", "NULL ERROR");
                resultModel.AQuavilorApps270 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps270", "NULL ERROR");
                // After 270 comes 272, so 271 is skipped.
                resultModel.AQuavilorApps272 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps272", "NULL ERROR");
                // From 272 the run is unbroken up to 323, so every number in that range has its
                // own property and line.
                resultModel.AQuavilorApps273 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps273", "NULL ERROR");
                resultModel.AQuavilorApps274 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps274", "NULL ERROR");
                resultModel.AQuavilorApps275 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps275", "NULL ERROR");
                resultModel.AQuavilorApps276 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps276", "NULL ERROR");
                resultModel.AQuavilorApps277 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps277", "NULL ERROR");
                resultModel.AQuavilorApps278 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps278", "NULL ERROR");
                resultModel.AQuavilorApps279 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps279", "NULL ERROR");
                resultModel.AQuavilorApps280 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps280", "NULL ERROR");
                resultModel.AQuavilorApps281 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps281", "NULL ERROR");
                resultModel.AQuavilorApps282 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps282", "NULL ERROR");
                resultModel.AQuavilorApps283 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps283", "NULL ERROR");
                resultModel.AQuavilorApps284 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps284", "NULL ERROR");
                resultModel.AQuavilorApps285 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps285", "NULL ERROR");
                resultModel.AQuavilorApps286 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps286", "NULL ERROR");
                resultModel.AQuavilorApps287 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps287", "NULL ERROR");
                resultModel.AQuavilorApps288 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps288", "NULL ERROR");
                resultModel.AQuavilorApps289 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps289", "NULL ERROR");
                resultModel.AQuavilorApps290 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps290", "NULL ERROR");
                resultModel.AQuavilorApps291 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps291", "NULL ERROR");
                resultModel.AQuavilorApps292 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps292", "NULL ERROR");
                resultModel.AQuavilorApps293 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps293", "NULL ERROR");
                resultModel.AQuavilorApps294 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps294", "NULL ERROR");
                resultModel.AQuavilorApps295 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps295", "NULL ERROR");
                resultModel.AQuavilorApps296 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps296", "NULL ERROR");
                resultModel.AQuavilorApps297 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps297", "NULL ERROR");
                resultModel.AQuavilorApps298 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps298", "NULL ERROR");
                resultModel.AQuavilorApps299 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps299", "NULL ERROR");
                resultModel.AQuavilorApps300 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps300", "NULL ERROR");
                resultModel.AQuavilorApps301 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps301", "NULL ERROR");
                resultModel.AQuavilorApps302 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps302", "NULL ERROR");
                resultModel.AQuavilorApps303 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps303", "NULL ERROR");
                resultModel.AQuavilorApps304 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps304", "NULL ERROR");
                resultModel.AQuavilorApps305 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps305", "NULL ERROR");
                resultModel.AQuavilorApps306 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps306", "NULL ERROR");
                resultModel.AQuavilorApps307 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps307", "NULL ERROR");
                resultModel.AQuavilorApps308 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps308", "NULL ERROR");
                resultModel.AQuavilorApps309 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps309", "NULL ERROR");
                resultModel.AQuavilorApps310 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps310", "NULL ERROR");
                resultModel.AQuavilorApps311 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps311", "NULL ERROR");
                resultModel.AQuavilorApps312 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps312", "NULL ERROR");
                resultModel.AQuavilorApps313 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps313", "NULL ERROR");
                resultModel.AQuavilorApps314 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps314", "NULL ERROR");
                resultModel.AQuavilorApps315 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps315", "NULL ERROR");
                resultModel.AQuavilorApps316 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps316", "NULL ERROR");
                resultModel.AQuavilorApps317 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps317", "NULL ERROR");
                resultModel.AQuavilorApps318 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps318", "NULL ERROR");
                resultModel.AQuavilorApps319 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps319", "NULL ERROR");
                resultModel.AQuavilorApps320 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps320", "NULL ERROR");
                resultModel.AQuavilorApps321 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps321", "NULL ERROR");
                resultModel.AQuavilorApps322 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps322", "NULL ERROR");
                resultModel.AQuavilorApps323 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps323", "NULL ERROR");
                // 324 is skipped between 323 and 325.
                resultModel.AQuavilorApps325 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps325", "NULL ERROR");
                resultModel.AQuavilorApps326 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps326", "NULL ERROR");
                resultModel.AQuavilorApps327 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps327", "NULL ERROR");
                resultModel.AQuavilorApps328 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps328", "NULL ERROR");
                // 329 is skipped; from 330 every number up to 400 is read.
                resultModel.AQuavilorApps330 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps330", "NULL ERROR");
                resultModel.AQuavilorApps331 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps331", "NULL ERROR");
                resultModel.AQuavilorApps332 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps332", "NULL ERROR");
                resultModel.AQuavilorApps333 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps333", "NULL ERROR");
                resultModel.AQuavilorApps334 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps334", "NULL ERROR");
                resultModel.AQuavilorApps335 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps335", "NULL ERROR");
                resultModel.AQuavilorApps336 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps336", "NULL ERROR");
                resultModel.AQuavilorApps337 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps337", "NULL ERROR");
                resultModel.AQuavilorApps338 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps338", "NULL ERROR");
                resultModel.AQuavilorApps339 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps339", "NULL ERROR");
                resultModel.AQuavilorApps340 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps340", "NULL ERROR");
                resultModel.AQuavilorApps341 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps341", "NULL ERROR");
                resultModel.AQuavilorApps342 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps342", "NULL ERROR");
                resultModel.AQuavilorApps343 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps343", "NULL ERROR");
                resultModel.AQuavilorApps344 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps344", "NULL ERROR");
                resultModel.AQuavilorApps345 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps345", "NULL ERROR");
                resultModel.AQuavilorApps346 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps346", "NULL ERROR");
                resultModel.AQuavilorApps347 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps347", "NULL ERROR");
                resultModel.AQuavilorApps348 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps348", "NULL ERROR");
                resultModel.AQuavilorApps349 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps349", "NULL ERROR");
                resultModel.AQuavilorApps350 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps350", "NULL ERROR");
                resultModel.AQuavilorApps351 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps351", "NULL ERROR");
                resultModel.AQuavilorApps352 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps352", "NULL ERROR");
                resultModel.AQuavilorApps353 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps353", "NULL ERROR");
                resultModel.AQuavilorApps354 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps354", "NULL ERROR");
                resultModel.AQuavilorApps355 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps355", "NULL ERROR");
                resultModel.AQuavilorApps356 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps356", "NULL ERROR");
                resultModel.AQuavilorApps357 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps357", "NULL ERROR");
                resultModel.AQuavilorApps358 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps358", "NULL ERROR");
                resultModel.AQuavilorApps359 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps359", "NULL ERROR");
                resultModel.AQuavilorApps360 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps360", "NULL ERROR");
                resultModel.AQuavilorApps361 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps361", "NULL ERROR");
                resultModel.AQuavilorApps362 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps362", "NULL ERROR");
                resultModel.AQuavilorApps363 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps363", "NULL ERROR");
                resultModel.AQuavilorApps364 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps364", "NULL ERROR");
                resultModel.AQuavilorApps365 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps365", "NULL ERROR");
                resultModel.AQuavilorApps366 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps366", "NULL ERROR");
                resultModel.AQuavilorApps367 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps367", "NULL ERROR");
                resultModel.AQuavilorApps368 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps368", "NULL ERROR");
                resultModel.AQuavilorApps369 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps369", "NULL ERROR");
                resultModel.AQuavilorApps370 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps370", "NULL ERROR");
                resultModel.AQuavilorApps371 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps371", "NULL ERROR");
                resultModel.AQuavilorApps372 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps372", "NULL ERROR");
                resultModel.AQuavilorApps373 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps373", "NULL ERROR");
                resultModel.AQuavilorApps374 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps374", "NULL ERROR");
                resultModel.AQuavilorApps375 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps375", "NULL ERROR");
                resultModel.AQuavilorApps376 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps376", "NULL ERROR");
                resultModel.AQuavilorApps377 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps377", "NULL ERROR");
                resultModel.AQuavilorApps378 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps378", "NULL ERROR");
                resultModel.AQuavilorApps379 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps379", "NULL ERROR");
                resultModel.AQuavilorApps380 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps380", "NULL ERROR");
                resultModel.AQuavilorApps381 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps381", "NULL ERROR");
                resultModel.AQuavilorApps382 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps382", "NULL ERROR");
                resultModel.AQuavilorApps383 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps383", "NULL ERROR");
                resultModel.AQuavilorApps384 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps384", "NULL ERROR");
                resultModel.AQuavilorApps385 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps385", "NULL ERROR");
                resultModel.AQuavilorApps386 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps386", "NULL ERROR");
                resultModel.AQuavilorApps387 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps387", "NULL ERROR");
                resultModel.AQuavilorApps388 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps388", "NULL ERROR");
                resultModel.AQuavilorApps389 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps389", "NULL ERROR");
                resultModel.AQuavilorApps390 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps390", "NULL ERROR");
                resultModel.AQuavilorApps391 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps391", "NULL ERROR");
                resultModel.AQuavilorApps392 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps392", "NULL ERROR");
                resultModel.AQuavilorApps393 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps393", "NULL ERROR");
                resultModel.AQuavilorApps394 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps394", "NULL ERROR");
                resultModel.AQuavilorApps395 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps395", "NULL ERROR");
                resultModel.AQuavilorApps396 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps396", "NULL ERROR");
                resultModel.AQuavilorApps397 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps397", "NULL ERROR");
                resultModel.AQuavilorApps398 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps398", "NULL ERROR");
                resultModel.AQuavilorApps399 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps399", "NULL ERROR");
                // This is the last key read. Entries after it in the document are not loaded into
                // the table.
                resultModel.AQuavilorApps400 = AStoreXmlUtil.GetElementValue(xsElement, "AQuavilorApps400", "NULL ERROR");
            }

            // The flag is set only after every assignment above has run, so a reader that checks
            // it first on the same thread sees a fully filled table. It is set to true on every
            // normal return, including when the "stringResource" section was missing and nothing
            // was assigned. A true value therefore means a load was attempted without an
            // exception, not that any text came from the document. If an earlier step throws, this
            // line is never reached, and the flag keeps its previous value.
            Models.CommonResource.IsLoadedStringResource = true;
            // The returned reference is the same object as CommonResource.StringResource. Changes
            // made by the caller through it change the shared table.
            return resultModel;
        }
    }
}
