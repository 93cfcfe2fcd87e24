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
                resultModel.AddCommentStr = AStoreUtil.GetElementValue(xsElement, "addCommentStr", "NULL ERROR");
                resultModel.AddCreditCardStr = AStoreUtil.GetElementValue(xsElement, "addCreditCardStr", "NULL ERROR");
                resultModel.AgeRestStr = AStoreUtil.GetElementValue(xsElement, "ageRestStr", "NULL ERROR");
                resultModel.AllowedStr = AStoreUtil.GetElementValue(xsElement, "allowedStr", "NULL ERROR");
                resultModel.AllProductsStr = AStoreUtil.GetElementValue(xsElement, "allProductsStr", "NULL ERROR");
                resultModel.AllRequiredFieldMustFill = AStoreUtil.GetElementValue(xsElement, "allRequiredFieldMustFill", "NULL ERROR");
                resultModel.AllSearchStr = AStoreUtil.GetElementValue(xsElement, "allSearchStr", "NULL ERROR");
                resultModel.AlphabetStr = AStoreUtil.GetElementValue(xsElement, "alphabetStr", "NULL ERROR");
                resultModel.AlreadyBoughtStr = AStoreUtil.GetElementValue(xsElement, "alreadyBoughtStr", "NULL ERROR");
                resultModel.AppInfoHeader = AStoreUtil.GetElementValue(xsElement, "appInfoHeader", "NULL ERROR");
                resultModel.AppProductsHeader = AStoreUtil.GetElementValue(xsElement, "appProductsHeader", "NULL ERROR");
                resultModel.AppStoreStr = AStoreUtil.GetElementValue(xsElement, "appStoreStr", "NULL ERROR");
                resultModel.AskTheSellerLinkStr = AStoreUtil.GetElementValue(xsElement, "askTheSellerLinkStr", "NULL ERROR");
                resultModel.AskTheSellerStr = AStoreUtil.GetElementValue(xsElement, "askTheSellerStr", "NULL ERROR");
                resultModel.AskTheSellerTopMsg = AStoreUtil.GetElementValue(xsElement, "askTheSellerTopMsg", "NULL ERROR");
                resultModel.AvgHeaderStr = AStoreUtil.GetElementValue(xsElement, "avgHeaderStr", "NULL ERROR");
                resultModel.BestMatchStr = AStoreUtil.GetElementValue(xsElement, "bestMatchStr", "NULL ERROR");
                resultModel.BirthStr = AStoreUtil.GetElementValue(xsElement, "birthStr", "NULL ERROR");
                resultModel.BundledProductStr = AStoreUtil.GetElementValue(xsElement, "bundledProductStr", "NULL ERROR");
                resultModel.BundleStr = AStoreUtil.GetElementValue(xsElement, "bundleStr", "NULL ERROR");
                resultModel.BuyButtonStr = AStoreUtil.GetElementValue(xsElement, "buyButtonStr", "NULL ERROR");
                resultModel.CancelStr = AStoreUtil.GetElementValue(xsElement, "cancelStr", "NULL ERROR");
                resultModel.CategoryHeaderStr = AStoreUtil.GetElementValue(xsElement, "categoryHeaderStr", "NULL ERROR");
                // The key keeps the spelling "changeConuntryMsg" to match the property name. The
                // element name in the language documents must use exactly this spelling, or the
                // entry falls back to "NULL ERROR".
                resultModel.ChangeConuntryMsg = AStoreUtil.GetElementValue(xsElement, "changeConuntryMsg", "NULL ERROR");
                resultModel.ChangePasswdStr = AStoreUtil.GetElementValue(xsElement, "changePasswdStr", "NULL ERROR");
                resultModel.ChangeStr = AStoreUtil.GetElementValue(xsElement, "changeStr", "NULL ERROR");
                resultModel.CheckConnectivity = AStoreUtil.GetElementValue(xsElement, "checkConnectivity", "NULL ERROR");
                resultModel.ClickTheRegisterStr = AStoreUtil.GetElementValue(xsElement, "clickTheRegisterStr", "NULL ERROR");
                resultModel.CommentsStr = AStoreUtil.GetElementValue(xsElement, "commentsStr", "NULL ERROR");
                resultModel.CompletedStr = AStoreUtil.GetElementValue(xsElement, "completedStr", "NULL ERROR");
                resultModel.ConfirmPassStr = AStoreUtil.GetElementValue(xsElement, "confirmPassStr", "NULL ERROR");
                resultModel.ContentStr = AStoreUtil.GetElementValue(xsElement, "contentStr", "NULL ERROR");
                resultModel.CopyRight = AStoreUtil.GetElementValue(xsElement, "copyRight", "NULL ERROR");
                resultModel.CountryStr = AStoreUtil.GetElementValue(xsElement, "countryStr", "NULL ERROR");
                resultModel.CouponAppliedStr = AStoreUtil.GetElementValue(xsElement, "couponAppliedStr", "NULL ERROR");
                resultModel.CreditCardInforMsg = AStoreUtil.GetElementValue(xsElement, "creditCardInforMsg", "NULL ERROR");
                resultModel.CreditCardSettingStr = AStoreUtil.GetElementValue(xsElement, "creditCardSettingStr", "NULL ERROR");
                resultModel.CurrentPassStr = AStoreUtil.GetElementValue(xsElement, "currentPassStr", "NULL ERROR");
                resultModel.CurrentStoreHeader = AStoreUtil.GetElementValue(xsElement, "currentStoreHeader", "NULL ERROR");
                resultModel.CustomersBoughtItemHeader = AStoreUtil.GetElementValue(xsElement, "customersBoughtItemHeader", "NULL ERROR");
                resultModel.CustomerCommentStr = AStoreUtil.GetElementValue(xsElement, "customerCommentStr", "NULL ERROR");
                resultModel.DateStr = AStoreUtil.GetElementValue(xsElement, "dateStr", "NULL ERROR");
                resultModel.DelButtonStr = AStoreUtil.GetElementValue(xsElement, "delButtonStr", "NULL ERROR");
                resultModel.DeletePhone = AStoreUtil.GetElementValue(xsElement, "deletePhone", "NULL ERROR");
                resultModel.DescriptionStr = AStoreUtil.GetElementValue(xsElement, "descriptionStr", "NULL ERROR");
                resultModel.DetailViewStr = AStoreUtil.GetElementValue(xsElement, "detailViewStr", "NULL ERROR");
                resultModel.DeviceStr = AStoreUtil.GetElementValue(xsElement, "deviceStr", "NULL ERROR");
                resultModel.DidNotMatchEachOther = AStoreUtil.GetElementValue(xsElement, "didNotMatchEachOther", "NULL ERROR");
                resultModel.DiscountInformationStr = AStoreUtil.GetElementValue(xsElement, "discountInformationStr", "NULL ERROR");
                resultModel.DiscountStr = AStoreUtil.GetElementValue(xsElement, "discountStr", "NULL ERROR");
                resultModel.DownLoadButtonStr = AStoreUtil.GetElementValue(xsElement, "downLoadButtonStr", "NULL ERROR");
                resultModel.DownLoadExpiredMsg = AStoreUtil.GetElementValue(xsElement, "downLoadExpiredMsg", "NULL ERROR");
                resultModel.DownLoadFilesStr = AStoreUtil.GetElementValue(xsElement, "downLoadFilesStr", "NULL ERROR");
                resultModel.DownLoadInfoStr = AStoreUtil.GetElementValue(xsElement, "downLoadInfoStr", "NULL ERROR");
                resultModel.DownLoadNotInstallStr = AStoreUtil.GetElementValue(xsElement, "downLoadNotInstallStr", "NULL ERROR");
                resultModel.DownLoadSizeStr = AStoreUtil.GetElementValue(xsElement, "downLoadSizeStr", "NULL ERROR");
                resultModel.DownLoadTotalStr = AStoreUtil.GetElementValue(xsElement, "downLoadTotalStr", "NULL ERROR");
                resultModel.DownLoadVersionStr = AStoreUtil.GetElementValue(xsElement, "downLoadVersionStr", "NULL ERROR");
                resultModel.DproductInformationStr = AStoreUtil.GetElementValue(xsElement, "dproductInformationStr", "NULL ERROR");
                resultModel.EasyBuyCannotUsedCard = AStoreUtil.GetElementValue(xsElement, "easyBuyCannotUsedCard", "NULL ERROR");
                resultModel.EasyViewFeatured = AStoreUtil.GetElementValue(xsElement, "easyViewFeatured", "NULL ERROR");
                resultModel.EasyViewNewStr = AStoreUtil.GetElementValue(xsElement, "easyViewNewStr", "NULL ERROR");
                resultModel.EditAccountInforHeader = AStoreUtil.GetElementValue(xsElement, "editAccountInforHeader", "NULL ERROR");
                resultModel.EditCreditCardStr = AStoreUtil.GetElementValue(xsElement, "editCreditCardStr", "NULL ERROR");
                resultModel.EditPersonalInforStr = AStoreUtil.GetElementValue(xsElement, "editPersonalInforStr", "NULL ERROR");
                resultModel.EditStr = AStoreUtil.GetElementValue(xsElement, "editStr", "NULL ERROR");
                resultModel.EmailStr = AStoreUtil.GetElementValue(xsElement, "emailStr", "NULL ERROR");
                resultModel.EmailSubscriptionStr = AStoreUtil.GetElementValue(xsElement, "emailSubscriptionStr", "NULL ERROR");
                resultModel.EnterStr = AStoreUtil.GetElementValue(xsElement, "enterStr", "NULL ERROR");
                resultModel.EnterYourOwnCouponStr = AStoreUtil.GetElementValue(xsElement, "enterYourOwnCouponStr", "NULL ERROR");
                resultModel.EnterYourTitleOrIssue = AStoreUtil.GetElementValue(xsElement, "enterYourTitleOrIssue", "NULL ERROR");
                resultModel.EventBundledLeftStr = AStoreUtil.GetElementValue(xsElement, "eventBundledLeftStr", "NULL ERROR");
                resultModel.EventBundledRightStr = AStoreUtil.GetElementValue(xsElement, "eventBundledRightStr", "NULL ERROR");
                resultModel.EventStr = AStoreUtil.GetElementValue(xsElement, "eventStr", "NULL ERROR");
                resultModel.FailedToInstall = AStoreUtil.GetElementValue(xsElement, "failedToInstall", "NULL ERROR");
                resultModel.FamilySiteHeader = AStoreUtil.GetElementValue(xsElement, "familySiteHeader", "NULL ERROR");
                resultModel.FileSizeStr = AStoreUtil.GetElementValue(xsElement, "fileSizeStr", "NULL ERROR");
                resultModel.FirstNameStr = AStoreUtil.GetElementValue(xsElement, "firstNameStr", "NULL ERROR");
                resultModel.FreeStr = AStoreUtil.GetElementValue(xsElement, "freeStr", "NULL ERROR");
                resultModel.GetButtonStr = AStoreUtil.GetElementValue(xsElement, "getButtonStr", "NULL ERROR");
                resultModel.HaveaCouponStr = AStoreUtil.GetElementValue(xsElement, "haveaCouponStr", "NULL ERROR");
                resultModel.HighPriceStr = AStoreUtil.GetElementValue(xsElement, "highPriceStr", "NULL ERROR");
                resultModel.ImageStr = AStoreUtil.GetElementValue(xsElement, "imageStr", "NULL ERROR");
                resultModel.InCompatibleMsg = AStoreUtil.GetElementValue(xsElement, "inCompatibleMsg", "NULL ERROR");
                resultModel.InnovatorLink = AStoreUtil.GetElementValue(xsElement, "innovatorLink", "NULL ERROR");
                resultModel.InstallStr = AStoreUtil.GetElementValue(xsElement, "installStr", "NULL ERROR");
                resultModel.InvalidCouponNumber = AStoreUtil.GetElementValue(xsElement, "invalidCouponNumber", "NULL ERROR");
                resultModel.InvalidEmail = AStoreUtil.GetElementValue(xsElement, "invalidEmail", "NULL ERROR");
                resultModel.InvalidPassword = AStoreUtil.GetElementValue(xsElement, "invalidPassword", "NULL ERROR");
                resultModel.IssueCertificatesStr = AStoreUtil.GetElementValue(xsElement, "issueCertificatesStr", "NULL ERROR");
                // The key "isuueNexpiryDateHeader" must match the element name letter for letter.
                // Correcting the spelling here alone would make every existing language document
                // miss this entry.
                resultModel.IsuueNexpiryDateHeader = AStoreUtil.GetElementValue(xsElement, "isuueNexpiryDateHeader", "NULL ERROR");
                resultModel.LastNameStr = AStoreUtil.GetElementValue(xsElement, "lastNameStr", "NULL ERROR");
                resultModel.LimitedOfferStr = AStoreUtil.GetElementValue(xsElement, "limitedOfferStr", "NULL ERROR");
                resultModel.ListPriceNPricePaidHeader = AStoreUtil.GetElementValue(xsElement, "listPriceNPricePaidHeader", "NULL ERROR");
                resultModel.ListPriceStr = AStoreUtil.GetElementValue(xsElement, "listPriceStr", "NULL ERROR");
                resultModel.ListSortByStr = AStoreUtil.GetElementValue(xsElement, "listSortByStr", "NULL ERROR");
                resultModel.ListStr = AStoreUtil.GetElementValue(xsElement, "listStr", "NULL ERROR");
                resultModel.LowPriceStr = AStoreUtil.GetElementValue(xsElement, "lowPriceStr", "NULL ERROR");
                resultModel.ModeError = AStoreUtil.GetElementValue(xsElement, "modeError", "NULL ERROR");
                resultModel.ModifyButtonStr = AStoreUtil.GetElementValue(xsElement, "modifyButtonStr", "NULL ERROR");
                resultModel.ModifyPaymentStr = AStoreUtil.GetElementValue(xsElement, "modifyPaymentStr", "NULL ERROR");
                resultModel.MostRecentStr = AStoreUtil.GetElementValue(xsElement, "mostRecentStr", "NULL ERROR");
                resultModel.MrStr = AStoreUtil.GetElementValue(xsElement, "mrStr", "NULL ERROR");
                resultModel.MsStr = AStoreUtil.GetElementValue(xsElement, "msStr", "NULL ERROR");
                resultModel.MustAcceptTermsNConditions = AStoreUtil.GetElementValue(xsElement, "mustAcceptTermsNConditions", "NULL ERROR");
                resultModel.MyCouponListHeader = AStoreUtil.GetElementValue(xsElement, "myCouponListHeader", "NULL ERROR");
                resultModel.MyCouponListNoItemDecStr = AStoreUtil.GetElementValue(xsElement, "myCouponListNoItemDecStr", "NULL ERROR");
                resultModel.MyCouponListNoItemDecSubStr = AStoreUtil.GetElementValue(xsElement, "myCouponListNoItemDecSubStr", "NULL ERROR");
                resultModel.MyprofileHeader = AStoreUtil.GetElementValue(xsElement, "myprofileHeader", "NULL ERROR");
                resultModel.MyQnaHeader = AStoreUtil.GetElementValue(xsElement, "myQnaHeader", "NULL ERROR");
                resultModel.MyRateStr = AStoreUtil.GetElementValue(xsElement, "myRateStr", "NULL ERROR");
                resultModel.NameHeaderStr = AStoreUtil.GetElementValue(xsElement, "nameHeaderStr", "NULL ERROR");
                resultModel.NewCouponRegistered = AStoreUtil.GetElementValue(xsElement, "newCouponRegistered", "NULL ERROR");
                resultModel.NewPassStr = AStoreUtil.GetElementValue(xsElement, "newPassStr", "NULL ERROR");
                resultModel.NoItemDecStr = AStoreUtil.GetElementValue(xsElement, "noItemDecStr", "NULL ERROR");
                resultModel.NoItemDecSubStr = AStoreUtil.GetElementValue(xsElement, "noItemDecSubStr", "NULL ERROR");
                resultModel.NoRegisteredPhone = AStoreUtil.GetElementValue(xsElement, "noRegisteredPhone", "NULL ERROR");
                resultModel.NormalSellerNSizeHeader = AStoreUtil.GetElementValue(xsElement, "normalSellerNSizeHeader", "NULL ERROR");
                resultModel.NoStr = AStoreUtil.GetElementValue(xsElement, "noStr", "NULL ERROR");
                // The digits are part of the key name, not a value read from the document. The
                // element must be named "notInclude2000" exactly.
                resultModel.NotInclude2000 = AStoreUtil.GetElementValue(xsElement, "notInclude2000", "NULL ERROR");
                resultModel.NotregisteredStr = AStoreUtil.GetElementValue(xsElement, "notregisteredStr", "NULL ERROR");
                resultModel.NoValidCouponStr = AStoreUtil.GetElementValue(xsElement, "noValidCouponStr", "NULL ERROR");
                resultModel.OkStr = AStoreUtil.GetElementValue(xsElement, "okStr", "NULL ERROR");
                resultModel.OrderNoHeader = AStoreUtil.GetElementValue(xsElement, "orderNoHeader", "NULL ERROR");
                resultModel.OrderTotalStr = AStoreUtil.GetElementValue(xsElement, "orderTotalStr", "NULL ERROR");
                resultModel.PageStr = AStoreUtil.GetElementValue(xsElement, "pageStr", "NULL ERROR");
                resultModel.PaidStr = AStoreUtil.GetElementValue(xsElement, "paidStr", "NULL ERROR");
                resultModel.PasswordChanged = AStoreUtil.GetElementValue(xsElement, "passwordChanged", "NULL ERROR");
                resultModel.PasswordStr = AStoreUtil.GetElementValue(xsElement, "passwordStr", "NULL ERROR");
                resultModel.PaymentInformationStr = AStoreUtil.GetElementValue(xsElement, "paymentInformationStr", "NULL ERROR");
                resultModel.PaymentMethodStr = AStoreUtil.GetElementValue(xsElement, "paymentMethodStr", "NULL ERROR");
                resultModel.PersonalInformationStr = AStoreUtil.GetElementValue(xsElement, "personalInformationStr", "NULL ERROR");
                resultModel.PriceHeaderStr = AStoreUtil.GetElementValue(xsElement, "priceHeaderStr", "NULL ERROR");
                resultModel.PricePaidStr = AStoreUtil.GetElementValue(xsElement, "pricePaidStr", "NULL ERROR");
                resultModel.PrintStr = AStoreUtil.GetElementValue(xsElement, "printStr", "NULL ERROR");
                resultModel.PrivacyPolicyLink = AStoreUtil.GetElementValue(xsElement, "privacyPolicyLink", "NULL ERROR");
                resultModel.PropertyStr = AStoreUtil.GetElementValue(xsElement, "propertyStr", "NULL ERROR");
                // The key "purchaseAppluCouponStr" is read as spelled. The language documents must
                // carry the same spelling.
                resultModel.PurchaseAppluCouponStr = AStoreUtil.GetElementValue(xsElement, "purchaseAppluCouponStr", "NULL ERROR");
                resultModel.PurchaseDateStr = AStoreUtil.GetElementValue(xsElement, "purchaseDateStr", "NULL ERROR");
                resultModel.PurchaseHistoryHeader = AStoreUtil.GetElementValue(xsElement, "purchaseHistoryHeader", "NULL ERROR");
                resultModel.PurchaseInformationStr = AStoreUtil.GetElementValue(xsElement, "purchaseInformationStr", "NULL ERROR");
                resultModel.PurchaseNDiscountHeader = AStoreUtil.GetElementValue(xsElement, "purchaseNDiscountHeader", "NULL ERROR");
                resultModel.PurchaseStr = AStoreUtil.GetElementValue(xsElement, "purchaseStr", "NULL ERROR");
                resultModel.RateStr = AStoreUtil.GetElementValue(xsElement, "rateStr", "NULL ERROR");
                resultModel.RatingalreadyRateErrMessageStr = AStoreUtil.GetElementValue(xsElement, "ratingalreadyRateErrMessageStr", "NULL ERROR");
                resultModel.RatingRatedByTheBuyerErrMessageStr = AStoreUtil.GetElementValue(xsElement, "ratingRatedByTheBuyerErrMessageStr", "NULL ERROR");
                resultModel.RatingRecordedStr = AStoreUtil.GetElementValue(xsElement, "ratingRecordedStr", "NULL ERROR");
                resultModel.ReadyToUpdateStr = AStoreUtil.GetElementValue(xsElement, "readyToUpdateStr", "NULL ERROR");
                resultModel.ReceiptDateStr = AStoreUtil.GetElementValue(xsElement, "receiptDateStr", "NULL ERROR");
                resultModel.ReceiptHeader = AStoreUtil.GetElementValue(xsElement, "receiptHeader", "NULL ERROR");
                resultModel.RecentDownLoadedComboStr = AStoreUtil.GetElementValue(xsElement, "recentDownLoadedComboStr", "NULL ERROR");
                resultModel.RecentPurchasedStr = AStoreUtil.GetElementValue(xsElement, "recentPurchasedStr", "NULL ERROR");
                resultModel.RecentUpdateStr = AStoreUtil.GetElementValue(xsElement, "recentUpdateStr", "NULL ERROR");
                resultModel.RegDateHeaderStr = AStoreUtil.GetElementValue(xsElement, "regDateHeaderStr", "NULL ERROR");
                resultModel.RegStr = AStoreUtil.GetElementValue(xsElement, "regStr", "NULL ERROR");
                resultModel.RegisteredStr = AStoreUtil.GetElementValue(xsElement, "registeredStr", "NULL ERROR");
                resultModel.RegistCouponHeader = AStoreUtil.GetElementValue(xsElement, "registCouponHeader", "NULL ERROR");
                resultModel.RegisterCouponStr = AStoreUtil.GetElementValue(xsElement, "registerCouponStr", "NULL ERROR");
                resultModel.RegisterMyCouponStr = AStoreUtil.GetElementValue(xsElement, "registerMyCouponStr", "NULL ERROR");
                resultModel.RegisterStr = AStoreUtil.GetElementValue(xsElement, "registerStr", "NULL ERROR");
                resultModel.RemoveStr = AStoreUtil.GetElementValue(xsElement, "removeStr", "NULL ERROR");
                resultModel.ReplyStr = AStoreUtil.GetElementValue(xsElement, "replyStr", "NULL ERROR");
                resultModel.RecentDownLoadedComboStr = AStoreUtil.GetElementValue(xsElement, "recentDownLoadedComboStr", "NULL ERROR");
                // The key "screeShotStr" is matched as written. A document that spells it
                // differently gets the "NULL ERROR" fallback for this property.
                resultModel.ScreeShotStr = AStoreUtil.GetElementValue(xsElement, "screeShotStr", "NULL ERROR");
                resultModel.SearchResultTitleStr = AStoreUtil.GetElementValue(xsElement, "searchResultTitleStr", "NULL ERROR");
                resultModel.SeeAllButtonStr = AStoreUtil.GetElementValue(xsElement, "seeAllButtonStr", "NULL ERROR");
                resultModel.SelectCategoryStr = AStoreUtil.GetElementValue(xsElement, "selectCategoryStr", "NULL ERROR");
                resultModel.SellerHeaderStr = AStoreUtil.GetElementValue(xsElement, "sellerHeaderStr", "NULL ERROR");
                resultModel.ShareViaEmailStr = AStoreUtil.GetElementValue(xsElement, "shareViaEmailStr", "NULL ERROR");
                resultModel.SiteMapLink = AStoreUtil.GetElementValue(xsElement, "siteMapLink", "NULL ERROR");
                resultModel.SpecialDiscountChanceStr = AStoreUtil.GetElementValue(xsElement, "specialDiscountChanceStr", "NULL ERROR");
                resultModel.StatusHeaderStr = AStoreUtil.GetElementValue(xsElement, "statusHeaderStr", "NULL ERROR");
                resultModel.SubmitStr = AStoreUtil.GetElementValue(xsElement, "submitStr", "NULL ERROR");
                resultModel.TitleHeaderStr = AStoreUtil.GetElementValue(xsElement, "titleHeaderStr", "NULL ERROR");
                resultModel.TitleNCategoryHeader = AStoreUtil.GetElementValue(xsElement, "titleNCategoryHeader", "NULL ERROR");
                resultModel.UpdatePurchaseStr = AStoreUtil.GetElementValue(xsElement, "updatePurchaseStr", "NULL ERROR");
                resultModel.UpdateStr = AStoreUtil.GetElementValue(xsElement, "updateStr", "NULL ERROR");
                resultModel.VersionStr = AStoreUtil.GetElementValue(xsElement, "versionStr", "NULL ERROR");
                resultModel.ViewCompatibilityListStr = AStoreUtil.GetElementValue(xsElement, "viewCompatibilityListStr", "NULL ERROR");
                resultModel.ViewEligibleStr = AStoreUtil.GetElementValue(xsElement, "viewEligibleStr", "NULL ERROR");
                resultModel.ViewMyCouponStr = AStoreUtil.GetElementValue(xsElement, "viewMyCouponStr", "NULL ERROR");
                resultModel.WishListHeaderStr = AStoreUtil.GetElementValue(xsElement, "wishListHeaderStr", "NULL ERROR");
                resultModel.YesStr = AStoreUtil.GetElementValue(xsElement, "yesStr", "NULL ERROR");
                // From here the order no longer follows the alphabet. Order has no effect on the
                // result, because each assignment reads its own key independently of the others.
                // The only visible effect of order is which properties already show new text while
                // the load is still running.
                resultModel.SettingCurrentStoreStr = AStoreUtil.GetElementValue(xsElement, "settingCurrentStoreStr", "NULL ERROR");
                // The key "becomaParterStr" is matched exactly as spelled here and in the property
                // name.
                resultModel.BecomaParterStr = AStoreUtil.GetElementValue(xsElement, "becomaParterStr", "NULL ERROR");
                resultModel.AppsTvLink = AStoreUtil.GetElementValue(xsElement, "appsTvLink", "NULL ERROR");
                resultModel.MobileDeviceLink = AStoreUtil.GetElementValue(xsElement, "mobileDeviceLink", "NULL ERROR");
                resultModel.SelectPhoneStr = AStoreUtil.GetElementValue(xsElement, "selectPhoneStr", "NULL ERROR");
                resultModel.MyDownloadsStr = AStoreUtil.GetElementValue(xsElement, "myDownloadsStr", "NULL ERROR");
                resultModel.GoToMyDownloadsStr = AStoreUtil.GetElementValue(xsElement, "goToMyDownloadsStr", "NULL ERROR");
                resultModel.InstallingStr = AStoreUtil.GetElementValue(xsElement, "installingStr", "NULL ERROR");
                resultModel.ErrorStr = AStoreUtil.GetElementValue(xsElement, "errorStr", "NULL ERROR");
                resultModel.SupportStr = AStoreUtil.GetElementValue(xsElement, "supportStr", "NULL ERROR");
                resultModel.UserGuideStr = AStoreUtil.GetElementValue(xsElement, "userGuideStr", "NULL ERROR");
                resultModel.FaqStr = AStoreUtil.GetElementValue(xsElement, "faqStr", "NULL ERROR");
                resultModel.NoticeStr = AStoreUtil.GetElementValue(xsElement, "noticeStr", "NULL ERROR");
                resultModel.OnlineSupportStr = AStoreUtil.GetElementValue(xsElement, "onlineSupportStr", "NULL ERROR");
                resultModel.PartnerDeveloper = AStoreUtil.GetElementValue(xsElement, "partnerDeveloper", "NULL ERROR");
                resultModel.ReleasedStr = AStoreUtil.GetElementValue(xsElement, "releasedStr", "NULL ERROR");
                resultModel.ViewPurchaseHistoryStr = AStoreUtil.GetElementValue(xsElement, "viewPurchaseHistoryStr", "NULL ERROR");
                resultModel.MyDownloadTopAreaStr = AStoreUtil.GetElementValue(xsElement, "myDownloadTopAreaStr", "NULL ERROR");
                resultModel.MyPageStr = AStoreUtil.GetElementValue(xsElement, "myPageStr", "NULL ERROR");
                resultModel.SignInStr = AStoreUtil.GetElementValue(xsElement, "signInStr", "NULL ERROR");
                resultModel.SignOutStr = AStoreUtil.GetElementValue(xsElement, "signOutStr", "NULL ERROR");
                resultModel.SignUpStr = AStoreUtil.GetElementValue(xsElement, "signUpStr", "NULL ERROR");
                // Keys in this group start with a capital "C" and are identical to their property
                // names, with no lowercasing of the first letter. Because XML names are
                // case-sensitive, a document element named "cAdditionalInfo" would not match and
                // would give the fallback text.
                resultModel.CAdditionalInfo = AStoreUtil.GetElementValue(xsElement, "CAdditionalInfo", "NULL ERROR");
                resultModel.CAddToWishlist = AStoreUtil.GetElementValue(xsElement, "CAddToWishlist", "NULL ERROR");
                // The key "CAllFieldMullFill" is read exactly as written. This entry is separate
                // from "allRequiredFieldMustFill" above, so each has its own element and its own
                // fallback.
                resultModel.CAllFieldMullFill = AStoreUtil.GetElementValue(xsElement, "CAllFieldMullFill", "NULL ERROR");
                resultModel.CAppDoesnotExist = AStoreUtil.GetElementValue(xsElement, "CAppDoesnotExist", "NULL ERROR");
                resultModel.CAppInstallDesc = AStoreUtil.GetElementValue(xsElement, "CAppInstallDesc", "NULL ERROR");
                resultModel.CApplication = AStoreUtil.GetElementValue(xsElement, "CApplication", "NULL ERROR");
                resultModel.CAutoLogin = AStoreUtil.GetElementValue(xsElement, "CAutoLogin", "NULL ERROR");
                resultModel.CCannotUseSpecialChars = AStoreUtil.GetElementValue(xsElement, "CCannotUseSpecialChars", "NULL ERROR");
                resultModel.CChangeCountryMsg = AStoreUtil.GetElementValue(xsElement, "CChangeCountryMsg", "NULL ERROR");
                // The underscore is part of the element name. "CCHP_Msg1" and "CCHPMsg1" are
                // different keys.
                resultModel.CCHP_Msg1 = AStoreUtil.GetElementValue(xsElement, "CCHP_Msg1", "NULL ERROR");
                resultModel.CCHP_Msg2 = AStoreUtil.GetElementValue(xsElement, "CCHP_Msg2", "NULL ERROR");
                resultModel.CCHP_Subtitle = AStoreUtil.GetElementValue(xsElement, "CCHP_Subtitle", "NULL ERROR");
                resultModel.CCHP_TempPW = AStoreUtil.GetElementValue(xsElement, "CCHP_TempPW", "NULL ERROR");
                resultModel.CConfirm = AStoreUtil.GetElementValue(xsElement, "CConfirm", "NULL ERROR");
                resultModel.CConnectPhone = AStoreUtil.GetElementValue(xsElement, "CConnectPhone", "NULL ERROR");
                resultModel.CConnectPhoneToInstall = AStoreUtil.GetElementValue(xsElement, "CConnectPhoneToInstall", "NULL ERROR");
                // "CDefaultPhoneDiscription" and "CDefaultPhoneDiscription2" are two separate
                // keys. A document must provide both, or the one it lacks shows the fallback text.
                resultModel.CDefaultPhoneDiscription = AStoreUtil.GetElementValue(xsElement, "CDefaultPhoneDiscription", "NULL ERROR");
                resultModel.CDefaultPhoneDiscription2 = AStoreUtil.GetElementValue(xsElement, "CDefaultPhoneDiscription2", "NULL ERROR");
                resultModel.CDelAppsTitle = AStoreUtil.GetElementValue(xsElement, "CDelAppsTitle", "NULL ERROR");
                resultModel.CDeleteCommentConfirm = AStoreUtil.GetElementValue(xsElement, "CDeleteCommentConfirm", "NULL ERROR");
                resultModel.CDirectInput = AStoreUtil.GetElementValue(xsElement, "CDirectInput", "NULL ERROR");
                resultModel.CDisclaimerCheck = AStoreUtil.GetElementValue(xsElement, "CDisclaimerCheck", "NULL ERROR");
                resultModel.CDisclaimerTitle = AStoreUtil.GetElementValue(xsElement, "CDisclaimerTitle", "NULL ERROR");
                resultModel.CDownloadComplete = AStoreUtil.GetElementValue(xsElement, "CDownloadComplete", "NULL ERROR");
                resultModel.CDownloading = AStoreUtil.GetElementValue(xsElement, "CDownloading", "NULL ERROR");
                resultModel.CEligibleItemDiscription = AStoreUtil.GetElementValue(xsElement, "CEligibleItemDiscription", "NULL ERROR");
                resultModel.CEmailCanbeMembershipID = AStoreUtil.GetElementValue(xsElement, "CEmailCanbeMembershipID", "NULL ERROR");
                resultModel.CEmailPWInvalid = AStoreUtil.GetElementValue(xsElement, "CEmailPWInvalid", "NULL ERROR");
                resultModel.CEmailSubscription = AStoreUtil.GetElementValue(xsElement, "CEmailSubscription", "NULL ERROR");
                resultModel.CEnterOwnCouponNumber = AStoreUtil.GetElementValue(xsElement, "CEnterOwnCouponNumber", "NULL ERROR");
                resultModel.CExpiryDate = AStoreUtil.GetElementValue(xsElement, "CExpiryDate", "NULL ERROR");
                resultModel.CFileError = AStoreUtil.GetElementValue(xsElement, "CFileError", "NULL ERROR");
                resultModel.CFindAgain = AStoreUtil.GetElementValue(xsElement, "CFindAgain", "NULL ERROR");
                resultModel.CFindEmail = AStoreUtil.GetElementValue(xsElement, "CFindEmail", "NULL ERROR");
                resultModel.CFindEmailFailure = AStoreUtil.GetElementValue(xsElement, "CFindEmailFailure", "NULL ERROR");
                resultModel.CFindEmailPW = AStoreUtil.GetElementValue(xsElement, "CFindEmailPW", "NULL ERROR");
                resultModel.CFindPW = AStoreUtil.GetElementValue(xsElement, "CFindPW", "NULL ERROR");
                resultModel.CFindPWIntro = AStoreUtil.GetElementValue(xsElement, "CFindPWIntro", "NULL ERROR");
                resultModel.CGenderTitle = AStoreUtil.GetElementValue(xsElement, "CGenderTitle", "NULL ERROR");
                resultModel.CGetPW = AStoreUtil.GetElementValue(xsElement, "CGetPW", "NULL ERROR");
                resultModel.CID = AStoreUtil.GetElementValue(xsElement, "CID", "NULL ERROR");
                resultModel.CInsertComment = AStoreUtil.GetElementValue(xsElement, "CInsertComment", "NULL ERROR");
                resultModel.CInstallComplete = AStoreUtil.GetElementValue(xsElement, "CInstallComplete", "NULL ERROR");
                resultModel.CInstallError = AStoreUtil.GetElementValue(xsElement, "CInstallError", "NULL ERROR");
                // "CInvalidEmail" and "invalidEmail" differ only in the first letter and casing.
                // They are distinct elements that fill distinct properties.
                resultModel.CInvalidEmail = AStoreUtil.GetElementValue(xsElement, "CInvalidEmail", "NULL ERROR");
                resultModel.CInvalidInfo = AStoreUtil.GetElementValue(xsElement, "CInvalidInfo", "NULL ERROR");
                resultModel.CLiveUpdateDesc1 = AStoreUtil.GetElementValue(xsElement, "CLiveUpdateDesc1", "NULL ERROR");
                resultModel.CLiveUpdateDesc2 = AStoreUtil.GetElementValue(xsElement, "CLiveUpdateDesc2", "NULL ERROR");
                resultModel.CLiveUpdateDesc3 = AStoreUtil.GetElementValue(xsElement, "CLiveUpdateDesc3", "NULL ERROR");
                resultModel.CModifyComment = AStoreUtil.GetElementValue(xsElement, "CModifyComment", "NULL ERROR");
                resultModel.CModifyProfileConfirmMsg = AStoreUtil.GetElementValue(xsElement, "CModifyProfileConfirmMsg", "NULL ERROR");
                // "CMustAcceptTermsNConditions" is read separately from
                // "mustAcceptTermsNConditions" above. Each needs its own element in the document.
                resultModel.CMustAcceptTermsNConditions = AStoreUtil.GetElementValue(xsElement, "CMustAcceptTermsNConditions", "NULL ERROR");
                resultModel.CNetworkError = AStoreUtil.GetElementValue(xsElement, "CNetworkError", "NULL ERROR");
                resultModel.CNetworkErrorDesc = AStoreUtil.GetElementValue(xsElement, "CNetworkErrorDesc", "NULL ERROR");
                resultModel.CNewPWInfo = AStoreUtil.GetElementValue(xsElement, "CNewPWInfo", "NULL ERROR");
                resultModel.CNewPWSent = AStoreUtil.GetElementValue(xsElement, "CNewPWSent", "NULL ERROR");
                // The key "CNomalError" is matched as spelled, in line with the property name.
                resultModel.CNomalError = AStoreUtil.GetElementValue(xsElement, "CNomalError", "NULL ERROR");
                resultModel.CNoSelectedApp = AStoreUtil.GetElementValue(xsElement, "CNoSelectedApp", "NULL ERROR");
                resultModel.CNoSupportPhone = AStoreUtil.GetElementValue(xsElement, "CNoSupportPhone", "NULL ERROR");
                resultModel.CNotSupportConnDevice = AStoreUtil.GetElementValue(xsElement, "CNotSupportConnDevice", "NULL ERROR");
                resultModel.CODCSignUpIntro = AStoreUtil.GetElementValue(xsElement, "CODCSignUpIntro", "NULL ERROR");
                resultModel.CODCUpdateNow = AStoreUtil.GetElementValue(xsElement, "CODCUpdateNow", "NULL ERROR");
                resultModel.CPhoneIsInInstallationProcess = AStoreUtil.GetElementValue(xsElement, "CPhoneIsInInstallationProcess", "NULL ERROR");
                resultModel.CPlzEnterNameNBirthday = AStoreUtil.GetElementValue(xsElement, "CPlzEnterNameNBirthday", "NULL ERROR");
                resultModel.CPlzRegisterCard = AStoreUtil.GetElementValue(xsElement, "CPlzRegisterCard", "NULL ERROR");
                resultModel.CPrintingReceipt = AStoreUtil.GetElementValue(xsElement, "CPrintingReceipt", "NULL ERROR");
                resultModel.CPropFileType = AStoreUtil.GetElementValue(xsElement, "CPropFileType", "NULL ERROR");
                resultModel.CPropImportDate = AStoreUtil.GetElementValue(xsElement, "CPropImportDate", "NULL ERROR");
                resultModel.CPropInstallDate = AStoreUtil.GetElementValue(xsElement, "CPropInstallDate", "NULL ERROR");
                resultModel.CPropPurchaseAccount = AStoreUtil.GetElementValue(xsElement, "CPropPurchaseAccount", "NULL ERROR");
                resultModel.CPurchaseNPayment = AStoreUtil.GetElementValue(xsElement, "CPurchaseNPayment", "NULL ERROR");
                resultModel.CReceiptSentEmail = AStoreUtil.GetElementValue(xsElement, "CReceiptSentEmail", "NULL ERROR");
                resultModel.CRememberEmail = AStoreUtil.GetElementValue(xsElement, "CRememberEmail", "NULL ERROR");
                resultModel.CSearch = AStoreUtil.GetElementValue(xsElement, "CSearch", "NULL ERROR");
                resultModel.CSearchSummaryDesc = AStoreUtil.GetElementValue(xsElement, "CSearchSummaryDesc", "NULL ERROR");
                resultModel.CSelectACoupon = AStoreUtil.GetElementValue(xsElement, "CSelectACoupon", "NULL ERROR");
                resultModel.CSelectDefaultPhone = AStoreUtil.GetElementValue(xsElement, "CSelectDefaultPhone", "NULL ERROR");
                resultModel.CSelectYourPhone = AStoreUtil.GetElementValue(xsElement, "CSelectYourPhone", "NULL ERROR");
                resultModel.CServiceUnstable = AStoreUtil.GetElementValue(xsElement, "CServiceUnstable", "NULL ERROR");
                resultModel.CSFCLoginIntro = AStoreUtil.GetElementValue(xsElement, "CSFCLoginIntro", "NULL ERROR");
                resultModel.CSFCSignInDescription = AStoreUtil.GetElementValue(xsElement, "CSFCSignInDescription", "NULL ERROR");
                resultModel.CShowAll = AStoreUtil.GetElementValue(xsElement, "CShowAll", "NULL ERROR");
                resultModel.CSignUpCongratulationsMsg = AStoreUtil.GetElementValue(xsElement, "CSignUpCongratulationsMsg", "NULL ERROR");
                resultModel.CSignUpIntro1 = AStoreUtil.GetElementValue(xsElement, "CSignUpIntro1", "NULL ERROR");
                resultModel.CSignUpIntro2 = AStoreUtil.GetElementValue(xsElement, "CSignUpIntro2", "NULL ERROR");
                resultModel.CSignUpIntro3 = AStoreUtil.GetElementValue(xsElement, "CSignUpIntro3", "NULL ERROR");
                resultModel.CSignUpIntro4 = AStoreUtil.GetElementValue(xsElement, "CSignUpIntro4", "NULL ERROR");
                resultModel.CSpecialCharError = AStoreUtil.GetElementValue(xsElement, "CSpecialCharError", "NULL ERROR");
                resultModel.CStore = AStoreUtil.GetElementValue(xsElement, "CStore", "NULL ERROR");
                resultModel.CStoreInfo = AStoreUtil.GetElementValue(xsElement, "CStoreInfo", "NULL ERROR");
                resultModel.CStoreInformationDescription = AStoreUtil.GetElementValue(xsElement, "CStoreInformationDescription", "NULL ERROR");
                resultModel.CSuccessfullyRegistered = AStoreUtil.GetElementValue(xsElement, "CSuccessfullyRegistered", "NULL ERROR");
                resultModel.CTermsNConditions = AStoreUtil.GetElementValue(xsElement, "CTermsNConditions", "NULL ERROR");
                // The underscore and the "_Full" suffix are part of the element name and must
                // appear exactly so in the document.
                resultModel.CTermsNConditionsDescription_Full = AStoreUtil.GetElementValue(xsElement, "CTermsNConditionsDescription_Full", "NULL ERROR");
                resultModel.CValideEmail = AStoreUtil.GetElementValue(xsElement, "CValideEmail", "NULL ERROR");
                // This key has a lowercase second letter, "Cwarning". It must be written the same
                // way in the document, or it falls back.
                resultModel.Cwarning = AStoreUtil.GetElementValue(xsElement, "Cwarning", "NULL ERROR");
                resultModel.CWelcome = AStoreUtil.GetElementValue(xsElement, "CWelcome", "NULL ERROR");

                // The numbered group reads only the numbers listed here, and the sequence has
                // gaps, for example 002 is followed by 015. An element in the document with an
                // unlisted number, such as "AQuavilorApps003", is ignored. Adding one requires
                // both a new property on the model and a new line here. The three-digit zero
                // padding is part of the name, so "AQuavilorApps1" does not match
                // "AQuavilorApps001".
                resultModel.AQuavilorApps001 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps001", "NULL ERROR");
                resultModel.AQuavilorApps002 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps002", "NULL ERROR");
                resultModel.AQuavilorApps015 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps015", "NULL ERROR");
                resultModel.AQuavilorApps022 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps022", "NULL ERROR");
                resultModel.AQuavilorApps023 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps023", "NULL ERROR");
                resultModel.AQuavilorApps026 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps026", "NULL ERROR");
                resultModel.AQuavilorApps027 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps027", "NULL ERROR");
                resultModel.AQuavilorApps028 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps028", "NULL ERROR");
                resultModel.AQuavilorApps029 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps029", "NULL ERROR");
                resultModel.AQuavilorApps036 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps036", "NULL ERROR");
                resultModel.AQuavilorApps040 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps040", "NULL ERROR");
                resultModel.AQuavilorApps048 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps048", "NULL ERROR");
                resultModel.AQuavilorApps053 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps053", "NULL ERROR");
                resultModel.AQuavilorApps054 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps054", "NULL ERROR");
                resultModel.AQuavilorApps057 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps057", "NULL ERROR");
                resultModel.AQuavilorApps063 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps063", "NULL ERROR");
                resultModel.AQuavilorApps067 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps067", "NULL ERROR");
                resultModel.AQuavilorApps068 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps068", "NULL ERROR");
                resultModel.AQuavilorApps077 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps077", "NULL ERROR");
                resultModel.AQuavilorApps091 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps091", "NULL ERROR");
                resultModel.AQuavilorApps092 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps092", "NULL ERROR");
                resultModel.AQuavilorApps102 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps102", "NULL ERROR");
                resultModel.AQuavilorApps106 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps106", "NULL ERROR");
                resultModel.AQuavilorApps110 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps110", "NULL ERROR");
                resultModel.AQuavilorApps116 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps116", "NULL ERROR");
                resultModel.AQuavilorApps117 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps117", "NULL ERROR");
                resultModel.AQuavilorApps118 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps118", "NULL ERROR");
                resultModel.AQuavilorApps119 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps119", "NULL ERROR");
                resultModel.AQuavilorApps120 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps120", "NULL ERROR");
                resultModel.AQuavilorApps125 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps125", "NULL ERROR");
                resultModel.AQuavilorApps126 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps126", "NULL ERROR");
                resultModel.AQuavilorApps127 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps127", "NULL ERROR");
                resultModel.AQuavilorApps128 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps128", "NULL ERROR");
                resultModel.AQuavilorApps129 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps129", "NULL ERROR");
                resultModel.AQuavilorApps131 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps131", "NULL ERROR");
                resultModel.AQuavilorApps133 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps133", "NULL ERROR");
                resultModel.AQuavilorApps135 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps135", "NULL ERROR");
                resultModel.AQuavilorApps137 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps137", "NULL ERROR");
                resultModel.AQuavilorApps139 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps139", "NULL ERROR");
                resultModel.AQuavilorApps140 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps140", "NULL ERROR");
                resultModel.AQuavilorApps141 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps141", "NULL ERROR");
                resultModel.AQuavilorApps142 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps142", "NULL ERROR");
                resultModel.AQuavilorApps143 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps143", "NULL ERROR");
                resultModel.AQuavilorApps144 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps144", "NULL ERROR");
                resultModel.AQuavilorApps147 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps147", "NULL ERROR");
                resultModel.AQuavilorApps148 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps148", "NULL ERROR");
                resultModel.AQuavilorApps149 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps149", "NULL ERROR");
                resultModel.AQuavilorApps150 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps150", "NULL ERROR");
                resultModel.AQuavilorApps152 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps152", "NULL ERROR");
                resultModel.AQuavilorApps154 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps154", "NULL ERROR");
                resultModel.AQuavilorApps157 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps157", "NULL ERROR");
                resultModel.AQuavilorApps158 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps158", "NULL ERROR");
                resultModel.AQuavilorApps159 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps159", "NULL ERROR");
                resultModel.AQuavilorApps160 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps160", "NULL ERROR");
                resultModel.AQuavilorApps161 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps161", "NULL ERROR");
                resultModel.AQuavilorApps162 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps162", "NULL ERROR");
                resultModel.AQuavilorApps163 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps163", "NULL ERROR");
                resultModel.AQuavilorApps164 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps164", "NULL ERROR");
                resultModel.AQuavilorApps165 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps165", "NULL ERROR");
                resultModel.AQuavilorApps166 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps166", "NULL ERROR");
                resultModel.AQuavilorApps167 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps167", "NULL ERROR");
                resultModel.AQuavilorApps169 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps169", "NULL ERROR");
                resultModel.AQuavilorApps170 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps170", "NULL ERROR");
                resultModel.AQuavilorApps171 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps171", "NULL ERROR");
                resultModel.AQuavilorApps172 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps172", "NULL ERROR");
                resultModel.AQuavilorApps173 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps173", "NULL ERROR");
                resultModel.AQuavilorApps176 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps176", "NULL ERROR");
                resultModel.AQuavilorApps177 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps177", "NULL ERROR");
                resultModel.AQuavilorApps181 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps181", "NULL ERROR");
                resultModel.AQuavilorApps182 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps182", "NULL ERROR");
                resultModel.AQuavilorApps184 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps184", "NULL ERROR");
                resultModel.AQuavilorApps185 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps185", "NULL ERROR");
                resultModel.AQuavilorApps186 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps186", "NULL ERROR");
                resultModel.AQuavilorApps187 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps187", "NULL ERROR");
                resultModel.AQuavilorApps188 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps188", "NULL ERROR");
                resultModel.AQuavilorApps189 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps189", "NULL ERROR");
                resultModel.AQuavilorApps190 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps190", "NULL ERROR");
                resultModel.AQuavilorApps191 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps191", "NULL ERROR");
                resultModel.AQuavilorApps192 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps192", "NULL ERROR");
                resultModel.AQuavilorApps193 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps193", "NULL ERROR");
                resultModel.AQuavilorApps194 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps194", "NULL ERROR");
                resultModel.AQuavilorApps195 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps195", "NULL ERROR");
                resultModel.AQuavilorApps196 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps196", "NULL ERROR");
                resultModel.AQuavilorApps197 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps197", "NULL ERROR");
                resultModel.AQuavilorApps198 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps198", "NULL ERROR");
                resultModel.AQuavilorApps199 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps199", "NULL ERROR");
                resultModel.AQuavilorApps203 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps203", "NULL ERROR");
                resultModel.AQuavilorApps208 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps208", "NULL ERROR");
                resultModel.AQuavilorApps211 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps211", "NULL ERROR");
                resultModel.AQuavilorApps212 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps212", "NULL ERROR");
                resultModel.AQuavilorApps213 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps213", "NULL ERROR");
                resultModel.AQuavilorApps214 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps214", "NULL ERROR");
                resultModel.AQuavilorApps215 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps215", "NULL ERROR");
                resultModel.AQuavilorApps216 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps216", "NULL ERROR");
                resultModel.AQuavilorApps217 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps217", "NULL ERROR");
                resultModel.AQuavilorApps218 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps218", "NULL ERROR");
                resultModel.AQuavilorApps219 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps219", "NULL ERROR");
                resultModel.AQuavilorApps220 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps220", "NULL ERROR");
                resultModel.AQuavilorApps222 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps222", "NULL ERROR");
                resultModel.AQuavilorApps224 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps224", "NULL ERROR");
                resultModel.AQuavilorApps226 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps226", "NULL ERROR");
                resultModel.AQuavilorApps227 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps227", "NULL ERROR");
                resultModel.AQuavilorApps228 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps228", "NULL ERROR");
                resultModel.AQuavilorApps229 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps229", "NULL ERROR");
                resultModel.AQuavilorApps230 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps230", "NULL ERROR");
                resultModel.AQuavilorApps231 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps231", "NULL ERROR");
                resultModel.AQuavilorApps232 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps232", "NULL ERROR");
                resultModel.AQuavilorApps234 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps234", "NULL ERROR");
                resultModel.AQuavilorApps235 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps235", "NULL ERROR");
                resultModel.AQuavilorApps236 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps236", "NULL ERROR");
                resultModel.AQuavilorApps237 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps237", "NULL ERROR");
                resultModel.AQuavilorApps238 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps238", "NULL ERROR");
                resultModel.AQuavilorApps239 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps239", "NULL ERROR");
                resultModel.AQuavilorApps240 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps240", "NULL ERROR");
                resultModel.AQuavilorApps241 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps241", "NULL ERROR");
                resultModel.AQuavilorApps244 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps244", "NULL ERROR");
                resultModel.AQuavilorApps245 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps245", "NULL ERROR");
                resultModel.AQuavilorApps246 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps246", "NULL ERROR");
                resultModel.AQuavilorApps247 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps247", "NULL ERROR");
                resultModel.AQuavilorApps248 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps248", "NULL ERROR");
                // The numbers jump from 248 to 255 here. Keys in that gap are not read, even if a
                // document contains them.
                resultModel.AQuavilorApps255 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps255", "NULL ERROR");
                resultModel.AQuavilorApps256 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps256", "NULL ERROR");
                resultModel.AQuavilorApps257 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps257", "NULL ERROR");
                resultModel.AQuavilorApps258 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps258", "NULL ERROR");
                resultModel.AQuavilorApps260 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps260", "NULL ERROR");
                resultModel.AQuavilorApps261 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps261", "NULL ERROR");
                resultModel.AQuavilorApps262 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps262", "NULL ERROR");
                resultModel.AQuavilorApps263 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps263", "NULL ERROR");
                resultModel.AQuavilorApps268 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps268", "NULL ERROR");
                resultModel.AQuavilorApps270 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps270", "NULL ERROR");
                resultModel.AQuavilorApps272 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps272", "NULL ERROR");
                resultModel.AQuavilorApps273 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps273", "NULL ERROR");
                resultModel.AQuavilorApps274 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps274", "NULL ERROR");
                resultModel.AQuavilorApps275 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps275", "NULL ERROR");
                resultModel.AQuavilorApps276 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps276", "NULL ERROR");
                resultModel.AQuavilorApps277 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps277", "NULL ERROR");
                resultModel.AQuavilorApps278 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps278", "NULL ERROR");
                resultModel.AQuavilorApps279 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps279", "NULL ERROR");
                resultModel.AQuavilorApps280 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps280", "NULL ERROR");
                resultModel.AQuavilorApps281 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps281", "NULL ERROR");
                resultModel.AQuavilorApps282 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps282", "NULL ERROR");
                resultModel.AQuavilorApps283 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps283", "NULL ERROR");
                resultModel.AQuavilorApps284 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps284", "NULL ERROR");
                resultModel.AQuavilorApps285 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps285", "NULL ERROR");
                resultModel.AQuavilorApps286 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps286", "NULL ERROR");
                resultModel.AQuavilorApps287 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps287", "NULL ERROR");
                resultModel.AQuavilorApps288 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps288", "NULL ERROR");
                resultModel.AQuavilorApps289 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps289", "NULL ERROR");
                resultModel.AQuavilorApps290 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps290", "NULL ERROR");
                resultModel.AQuavilorApps291 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps291", "NULL ERROR");
                resultModel.AQuavilorApps292 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps292", "NULL ERROR");
                resultModel.AQuavilorApps293 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps293", "NULL ERROR");
                resultModel.AQuavilorApps294 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps294", "NULL ERROR");
                resultModel.AQuavilorApps295 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps295", "NULL ERROR");
                resultModel.AQuavilorApps296 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps296", "NULL ERROR");
                resultModel.AQuavilorApps297 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps297", "NULL ERROR");
                resultModel.AQuavilorApps298 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps298", "NULL ERROR");
                resultModel.AQuavilorApps299 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps299", "NULL ERROR");
                resultModel.AQuavilorApps300 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps300", "NULL ERROR");
                resultModel.AQuavilorApps301 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps301", "NULL ERROR");
                resultModel.AQuavilorApps302 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps302", "NULL ERROR");
                resultModel.AQuavilorApps303 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps303", "NULL ERROR");
                resultModel.AQuavilorApps304 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps304", "NULL ERROR");
                resultModel.AQuavilorApps305 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps305", "NULL ERROR");
                resultModel.AQuavilorApps306 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps306", "NULL ERROR");
                resultModel.AQuavilorApps307 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps307", "NULL ERROR");
                resultModel.AQuavilorApps308 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps308", "NULL ERROR");
                resultModel.AQuavilorApps309 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps309", "NULL ERROR");
                resultModel.AQuavilorApps310 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps310", "NULL ERROR");
                resultModel.AQuavilorApps311 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps311", "NULL ERROR");
                resultModel.AQuavilorApps312 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps312", "NULL ERROR");
                resultModel.AQuavilorApps313 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps313", "NULL ERROR");
                resultModel.AQuavilorApps314 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps314", "NULL ERROR");
                resultModel.AQuavilorApps315 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps315", "NULL ERROR");
                resultModel.AQuavilorApps316 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps316", "NULL ERROR");
                resultModel.AQuavilorApps317 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps317", "NULL ERROR");
                resultModel.AQuavilorApps318 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps318", "NULL ERROR");
                resultModel.AQuavilorApps319 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps319", "NULL ERROR");
                resultModel.AQuavilorApps320 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps320", "NULL ERROR");
                resultModel.AQuavilorApps321 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps321", "NULL ERROR");
                resultModel.AQuavilorApps322 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps322", "NULL ERROR");
                resultModel.AQuavilorApps323 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps323", "NULL ERROR");
                resultModel.AQuavilorApps325 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps325", "NULL ERROR");
                resultModel.AQuavilorApps326 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps326", "NULL ERROR");
                resultModel.AQuavilorApps327 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps327", "NULL ERROR");
                resultModel.AQuavilorApps328 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps328", "NULL ERROR");
                resultModel.AQuavilorApps330 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps330", "NULL ERROR");
                resultModel.AQuavilorApps331 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps331", "NULL ERROR");
                resultModel.AQuavilorApps332 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps332", "NULL ERROR");
                resultModel.AQuavilorApps333 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps333", "NULL ERROR");
                resultModel.AQuavilorApps334 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps334", "NULL ERROR");
                resultModel.AQuavilorApps335 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps335", "NULL ERROR");
                resultModel.AQuavilorApps336 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps336", "NULL ERROR");
                resultModel.AQuavilorApps337 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps337", "NULL ERROR");
                resultModel.AQuavilorApps338 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps338", "NULL ERROR");
                resultModel.AQuavilorApps339 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps339", "NULL ERROR");
                resultModel.AQuavilorApps340 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps340", "NULL ERROR");
                resultModel.AQuavilorApps341 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps341", "NULL ERROR");
                resultModel.AQuavilorApps342 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps342", "NULL ERROR");
                resultModel.AQuavilorApps343 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps343", "NULL ERROR");
                resultModel.AQuavilorApps344 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps344", "NULL ERROR");
                resultModel.AQuavilorApps345 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps345", "NULL ERROR");
                resultModel.AQuavilorApps346 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps346", "NULL ERROR");
                resultModel.AQuavilorApps347 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps347", "NULL ERROR");
                resultModel.AQuavilorApps348 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps348", "NULL ERROR");
                resultModel.AQuavilorApps349 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps349", "NULL ERROR");
                resultModel.AQuavilorApps350 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps350", "NULL ERROR");
                resultModel.AQuavilorApps351 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps351", "NULL ERROR");
                resultModel.AQuavilorApps352 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps352", "NULL ERROR");
                resultModel.AQuavilorApps353 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps353", "NULL ERROR");
                resultModel.AQuavilorApps354 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps354", "NULL ERROR");
                resultModel.AQuavilorApps355 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps355", "NULL ERROR");
                resultModel.AQuavilorApps356 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps356", "NULL ERROR");
                resultModel.AQuavilorApps357 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps357", "NULL ERROR");
                resultModel.AQuavilorApps358 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps358", "NULL ERROR");
                resultModel.AQuavilorApps359 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps359", "NULL ERROR");
                resultModel.AQuavilorApps360 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps360", "NULL ERROR");
                resultModel.AQuavilorApps361 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps361", "NULL ERROR");
                resultModel.AQuavilorApps362 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps362", "NULL ERROR");
                resultModel.AQuavilorApps363 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps363", "NULL ERROR");
                resultModel.AQuavilorApps364 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps364", "NULL ERROR");
                resultModel.AQuavilorApps365 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps365", "NULL ERROR");
                resultModel.AQuavilorApps366 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps366", "NULL ERROR");
                resultModel.AQuavilorApps367 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps367", "NULL ERROR");
                resultModel.AQuavilorApps368 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps368", "NULL ERROR");
                resultModel.AQuavilorApps369 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps369", "NULL ERROR");
                resultModel.AQuavilorApps370 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps370", "NULL ERROR");
                resultModel.AQuavilorApps371 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps371", "NULL ERROR");
                resultModel.AQuavilorApps372 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps372", "NULL ERROR");
                resultModel.AQuavilorApps373 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps373", "NULL ERROR");
                resultModel.AQuavilorApps374 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps374", "NULL ERROR");
                resultModel.AQuavilorApps375 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps375", "NULL ERROR");
                resultModel.AQuavilorApps376 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps376", "NULL ERROR");
                resultModel.AQuavilorApps377 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps377", "NULL ERROR");
                resultModel.AQuavilorApps378 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps378", "NULL ERROR");
                resultModel.AQuavilorApps379 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps379", "NULL ERROR");
                resultModel.AQuavilorApps380 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps380", "NULL ERROR");
                resultModel.AQuavilorApps381 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps381", "NULL ERROR");
                resultModel.AQuavilorApps382 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps382", "NULL ERROR");
                resultModel.AQuavilorApps383 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps383", "NULL ERROR");
                resultModel.AQuavilorApps384 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps384", "NULL ERROR");
                resultModel.AQuavilorApps385 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps385", "NULL ERROR");
                resultModel.AQuavilorApps386 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps386", "NULL ERROR");
                resultModel.AQuavilorApps387 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps387", "NULL ERROR");
                resultModel.AQuavilorApps388 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps388", "NULL ERROR");
                resultModel.AQuavilorApps389 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps389", "NULL ERROR");
                resultModel.AQuavilorApps390 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps390", "NULL ERROR");
                resultModel.AQuavilorApps391 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps391", "NULL ERROR");
                resultModel.AQuavilorApps392 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps392", "NULL ERROR");
                resultModel.AQuavilorApps393 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps393", "NULL ERROR");
                resultModel.AQuavilorApps394 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps394", "NULL ERROR");
                resultModel.AQuavilorApps395 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps395", "NULL ERROR");
                resultModel.AQuavilorApps396 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps396", "NULL ERROR");
                resultModel.AQuavilorApps397 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps397", "NULL ERROR");
                resultModel.AQuavilorApps398 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps398", "NULL ERROR");
                resultModel.AQuavilorApps399 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps399", "NULL ERROR");
                // This is the last key read. Entries after it in the document are not loaded into
                // the table.
                resultModel.AQuavilorApps400 = AStoreUtil.GetElementValue(xsElement, "AQuavilorApps400", "NULL ERROR");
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
