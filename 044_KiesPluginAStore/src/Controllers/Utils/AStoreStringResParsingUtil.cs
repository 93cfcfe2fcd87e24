/*
 * Copies the text of one XML document's "stringResource" element, tag by tag, into the
 * StringResource object that CommonResource.StringResource yields. ParsingStringResource is the
 * only entry point. It finds the "stringResource" element under the root, then calls
 * AStoreXmlUtil.GetElementValue once per property with that element and a tag name, and stores
 * each result. It then sets CommonResource.IsLoadedStringResource to true and returns the model.
 * The flag is written after every lookup, so it turns true only once the whole sequence has run or
 * been skipped.
 */
namespace Kies.Plugin.AStore.Controllers.Utils
{
    // System
    using System.Xml.Linq;

    // Plugin
    using Kies.Plugin.AStore.Models;

    /// <summary>
    /// Holds no state of its own. Its one member is static, and every value it writes lands in
    /// objects reached through CommonResource. Because the class is sealed, the set of tags read
    /// can be changed only by editing the method body.
    /// </summary>
    public sealed class AStoreStringResParsingUtil
    {
        /// <summary>
        /// Fills a model in place rather than building a new one. strModel starts as whatever
        /// CommonResource.StringResource yields and gets one assignment per tag when the
        /// "stringResource" element exists. Otherwise it is returned as it was. Preconditions: doc
        /// must not be null and must have a root element, because doc.Root is dereferenced without
        /// a check. An XDocument with no root throws NullReferenceException before any property or
        /// the loaded flag is written.
        /// </summary>
        public static StringResource ParsingStringResource(XDocument doc)
        {
            // strModel is both the target of every assignment below and the return value. When the
            // "stringResource" element is absent, no assignment runs and the model comes back with
            // exactly the values it had on entry. Any property of StringResource that is not
            // listed below is never written by this method.
            StringResource strModel = CommonResource.StringResource;
            // Element looks only at the root's direct children and returns the first one named
            // "stringResource", or null. The string converts to an XName with no namespace, and
            // the match is case-sensitive. So <StringResource> does not match, and neither does
            // <stringResource> when the root declares a default namespace. Example:
            // <res><stringResource>…</stringResource></res> is found, but
            // <res><ui><stringResource>…</stringResource></ui></res> is not, because the element
            // is one level too deep.
            XElement strRoot = doc.Root.Element("stringResource");

            // This null check is the method's only guard. When it fails, every assignment inside
            // is skipped, but execution still reaches the loaded flag and the return. A second
            // "stringResource" element under the root is never read, because Element returned only
            // the first.
            if (strRoot != null)
            {
                // Every line in this block follows one pattern: a strModel property receives what
                // AStoreXmlUtil.GetElementValue returns for the "stringResource" element, a tag
                // string and a third argument. In this first group the tag is the property name
                // with its first letter lowered, so AddCommentStr reads "addCommentStr". Only the
                // string takes part in the lookup. Renaming a property leaves the lookup alone,
                // but editing the string changes which element is asked for.
                strModel.AddCommentStr                          = AStoreXmlUtil.GetElementValue(strRoot, "addCommentStr", "NULL ERROR");
                strModel.AddCreditCardStr                       = AStoreXmlUtil.GetElementValue(strRoot, "addCreditCardStr", "NULL ERROR");
                strModel.AgeRestStr                             = AStoreXmlUtil.GetElementValue(strRoot, "ageRestStr", "NULL ERROR");
                strModel.AllowedStr                             = AStoreXmlUtil.GetElementValue(strRoot, "allowedStr", "NULL ERROR");
                strModel.AllProductsStr                         = AStoreXmlUtil.GetElementValue(strRoot, "allProductsStr", "NULL ERROR");
                // "allRequiredFieldMustFill" and the later "CAllFieldMullFill" are two separate
                // tags looked up independently into two separate properties. Neither line consults
                // the other's element.
                strModel.AllRequiredFieldMustFill               = AStoreXmlUtil.GetElementValue(strRoot, "allRequiredFieldMustFill", "NULL ERROR");
                strModel.AllSearchStr                           = AStoreXmlUtil.GetElementValue(strRoot, "allSearchStr", "NULL ERROR");
                strModel.AlphabetStr                            = AStoreXmlUtil.GetElementValue(strRoot, "alphabetStr", "NULL ERROR");
                strModel.AlreadyBoughtStr                       = AStoreXmlUtil.GetElementValue(strRoot, "alreadyBoughtStr", "NULL ERROR");
                // The suffixes Header, Str, Msg and Link mean nothing to this method. No value is
                // parsed, trimmed or converted by the code in this file, and each property
                // receives exactly the string GetElementValue returns.
                strModel.AppInfoHeader                          = AStoreXmlUtil.GetElementValue(strRoot, "appInfoHeader", "NULL ERROR");
                strModel.AppNotSupportStr                       = AStoreXmlUtil.GetElementValue(strRoot, "appNotSupportStr", "NULL ERROR");
                strModel.AppProductsHeader                      = AStoreXmlUtil.GetElementValue(strRoot, "appProductsHeader", "NULL ERROR");
                strModel.AppStoreStr                            = AStoreXmlUtil.GetElementValue(strRoot, "appStoreStr", "NULL ERROR");
                // AskTheSellerLinkStr, AskTheSellerStr and AskTheSellerTopMsg read three distinct
                // tags that share a prefix. Each call compares its whole tag string, so each needs
                // its own element.
                strModel.AskTheSellerLinkStr                    = AStoreXmlUtil.GetElementValue(strRoot, "askTheSellerLinkStr", "NULL ERROR");
                strModel.AskTheSellerStr                        = AStoreXmlUtil.GetElementValue(strRoot, "askTheSellerStr", "NULL ERROR");
                strModel.AskTheSellerTopMsg                     = AStoreXmlUtil.GetElementValue(strRoot, "askTheSellerTopMsg", "NULL ERROR");
                strModel.AvgHeaderStr                           = AStoreXmlUtil.GetElementValue(strRoot, "avgHeaderStr", "NULL ERROR");
                strModel.BestMatchStr                           = AStoreXmlUtil.GetElementValue(strRoot, "bestMatchStr", "NULL ERROR");
                strModel.BirthStr                               = AStoreXmlUtil.GetElementValue(strRoot, "birthStr", "NULL ERROR");
                strModel.BundledProductStr                      = AStoreXmlUtil.GetElementValue(strRoot, "bundledProductStr", "NULL ERROR");
                strModel.BundleStr                              = AStoreXmlUtil.GetElementValue(strRoot, "bundleStr", "NULL ERROR");
                strModel.BuyButtonStr                           = AStoreXmlUtil.GetElementValue(strRoot, "buyButtonStr", "NULL ERROR");
                strModel.CancelStr                              = AStoreXmlUtil.GetElementValue(strRoot, "cancelStr", "NULL ERROR");
                strModel.CategoryHeaderStr                      = AStoreXmlUtil.GetElementValue(strRoot, "categoryHeaderStr", "NULL ERROR");
                // The tag "changeConuntryMsg" must stay spelled exactly as it is, because it is
                // matched against the element name in the XML. Changing its letters here without
                // changing the XML would point the lookup at a different name. It is a separate
                // key from "CChangeCountryMsg" in the C group, which fills CChangeCountryMsg from
                // its own element.
                strModel.ChangeConuntryMsg                      = AStoreXmlUtil.GetElementValue(strRoot, "changeConuntryMsg", "NULL ERROR");
                strModel.ChangePasswdStr                        = AStoreXmlUtil.GetElementValue(strRoot, "changePasswdStr", "NULL ERROR");
                strModel.ChangeStr                              = AStoreXmlUtil.GetElementValue(strRoot, "changeStr", "NULL ERROR");
                strModel.CheckConnectivity                      = AStoreXmlUtil.GetElementValue(strRoot, "checkConnectivity", "NULL ERROR");
                strModel.ClickTheRegisterStr                    = AStoreXmlUtil.GetElementValue(strRoot, "clickTheRegisterStr", "NULL ERROR");
                strModel.CommentsStr                            = AStoreXmlUtil.GetElementValue(strRoot, "commentsStr", "NULL ERROR");
                strModel.CompletedStr                           = AStoreXmlUtil.GetElementValue(strRoot, "completedStr", "NULL ERROR");
                strModel.ConfirmPassStr                         = AStoreXmlUtil.GetElementValue(strRoot, "confirmPassStr", "NULL ERROR");
                strModel.ContentStr                             = AStoreXmlUtil.GetElementValue(strRoot, "contentStr", "NULL ERROR");
                strModel.CopyRight                              = AStoreXmlUtil.GetElementValue(strRoot, "copyRight", "NULL ERROR");
                strModel.CountryStr                             = AStoreXmlUtil.GetElementValue(strRoot, "countryStr", "NULL ERROR");
                strModel.CouponAppliedStr                       = AStoreXmlUtil.GetElementValue(strRoot, "couponAppliedStr", "NULL ERROR");
                // "creditCardInforMsg", like "editAccountInforHeader" and "editPersonalInforStr"
                // below, uses "Infor" in both the property and the tag. The tag must keep that
                // exact form to reach the XML element of the same name.
                strModel.CreditCardInforMsg                     = AStoreXmlUtil.GetElementValue(strRoot, "creditCardInforMsg", "NULL ERROR");
                strModel.CreditCardSettingStr                   = AStoreXmlUtil.GetElementValue(strRoot, "creditCardSettingStr", "NULL ERROR");
                strModel.CurrentPassStr                         = AStoreXmlUtil.GetElementValue(strRoot, "currentPassStr", "NULL ERROR");
                strModel.CurrentStoreHeader                     = AStoreXmlUtil.GetElementValue(strRoot, "currentStoreHeader", "NULL ERROR");
                strModel.CustomersBoughtItemHeader              = AStoreXmlUtil.GetElementValue(strRoot, "customersBoughtItemHeader", "NULL ERROR");
                strModel.CustomerCommentStr                     = AStoreXmlUtil.GetElementValue(strRoot, "customerCommentStr", "NULL ERROR");
                strModel.DateStr                                = AStoreXmlUtil.GetElementValue(strRoot, "dateStr", "NULL ERROR");
                strModel.DelButtonStr                           = AStoreXmlUtil.GetElementValue(strRoot, "delButtonStr", "NULL ERROR");
                strModel.DeletePhone                            = AStoreXmlUtil.GetElementValue(strRoot, "deletePhone", "NULL ERROR");
                strModel.DescriptionStr                         = AStoreXmlUtil.GetElementValue(strRoot, "descriptionStr", "NULL ERROR");
                strModel.DetailViewStr                          = AStoreXmlUtil.GetElementValue(strRoot, "detailViewStr", "NULL ERROR");
                strModel.DeviceStr                              = AStoreXmlUtil.GetElementValue(strRoot, "deviceStr", "NULL ERROR");
                strModel.DidNotMatchEachOther                   = AStoreXmlUtil.GetElementValue(strRoot, "didNotMatchEachOther", "NULL ERROR");
                strModel.DiscountInformationStr                 = AStoreXmlUtil.GetElementValue(strRoot, "discountInformationStr", "NULL ERROR");
                strModel.DiscountStr                            = AStoreXmlUtil.GetElementValue(strRoot, "discountStr", "NULL ERROR");
                // Tags in this run mix "downLoad" (capital L) with "download" (lower-case l), as
                // in "downloadStatusStr". XML names are case-sensitive, so each string must keep
                // its own casing to match its element. Making the run uniform in this file alone
                // would change which elements are requested.
                strModel.DownLoadButtonStr                      = AStoreXmlUtil.GetElementValue(strRoot, "downLoadButtonStr", "NULL ERROR");
                strModel.DownLoadExpiredMsg                     = AStoreXmlUtil.GetElementValue(strRoot, "downLoadExpiredMsg", "NULL ERROR");
                strModel.DownLoadFilesStr                       = AStoreXmlUtil.GetElementValue(strRoot, "downLoadFilesStr", "NULL ERROR");
                strModel.DownLoadInfoStr                        = AStoreXmlUtil.GetElementValue(strRoot, "downLoadInfoStr", "NULL ERROR");
                strModel.DownLoadNotInstallStr                  = AStoreXmlUtil.GetElementValue(strRoot, "downLoadNotInstallStr", "NULL ERROR");
                strModel.DownLoadSelectAllStr                   = AStoreXmlUtil.GetElementValue(strRoot, "downLoadSelectAllStr", "NULL ERROR");
                strModel.DownLoadSizeStr                        = AStoreXmlUtil.GetElementValue(strRoot, "downLoadSizeStr", "NULL ERROR");
                strModel.DownloadStatusStr                      = AStoreXmlUtil.GetElementValue(strRoot, "downloadStatusStr", "NULL ERROR");
                strModel.DownLoadTotalStr                       = AStoreXmlUtil.GetElementValue(strRoot, "downLoadTotalStr", "NULL ERROR");
                strModel.DownLoadVersionStr                     = AStoreXmlUtil.GetElementValue(strRoot, "downLoadVersionStr", "NULL ERROR");
                // "dproductInformationStr" starts with a lower-case d directly followed by
                // "product", and the property DproductInformationStr mirrors it. The string must
                // stay aligned with the XML element name, which is the only thing the lookup uses.
                strModel.DproductInformationStr                 = AStoreXmlUtil.GetElementValue(strRoot, "dproductInformationStr", "NULL ERROR");
                strModel.EasyBuyCannotUsedCard                  = AStoreXmlUtil.GetElementValue(strRoot, "easyBuyCannotUsedCard", "NULL ERROR");
                strModel.EasyViewFeatured                       = AStoreXmlUtil.GetElementValue(strRoot, "easyViewFeatured", "NULL ERROR");
                strModel.EasyViewNewStr                         = AStoreXmlUtil.GetElementValue(strRoot, "easyViewNewStr", "NULL ERROR");
                strModel.EditAccountInforHeader                 = AStoreXmlUtil.GetElementValue(strRoot, "editAccountInforHeader", "NULL ERROR");
                strModel.EditCreditCardStr                      = AStoreXmlUtil.GetElementValue(strRoot, "editCreditCardStr", "NULL ERROR");
                strModel.EditPersonalInforStr                   = AStoreXmlUtil.GetElementValue(strRoot, "editPersonalInforStr", "NULL ERROR");
                strModel.EditStr                                = AStoreXmlUtil.GetElementValue(strRoot, "editStr", "NULL ERROR");
                strModel.EmailStr                               = AStoreXmlUtil.GetElementValue(strRoot, "emailStr", "NULL ERROR");
                strModel.EmailSubscriptionStr                   = AStoreXmlUtil.GetElementValue(strRoot, "emailSubscriptionStr", "NULL ERROR");
                strModel.EnterStr                               = AStoreXmlUtil.GetElementValue(strRoot, "enterStr", "NULL ERROR");
                strModel.EnterYourOwnCouponStr                  = AStoreXmlUtil.GetElementValue(strRoot, "enterYourOwnCouponStr", "NULL ERROR");
                strModel.EnterYourTitleOrIssue                  = AStoreXmlUtil.GetElementValue(strRoot, "enterYourTitleOrIssue", "NULL ERROR");
                strModel.EventBundledLeftStr                    = AStoreXmlUtil.GetElementValue(strRoot, "eventBundledLeftStr", "NULL ERROR");
                strModel.EventBundledRightStr                   = AStoreXmlUtil.GetElementValue(strRoot, "eventBundledRightStr", "NULL ERROR");
                strModel.EventStr                               = AStoreXmlUtil.GetElementValue(strRoot, "eventStr", "NULL ERROR");
                strModel.FailedToInstall                        = AStoreXmlUtil.GetElementValue(strRoot, "failedToInstall", "NULL ERROR");
                strModel.FamilySiteHeader                       = AStoreXmlUtil.GetElementValue(strRoot, "familySiteHeader", "NULL ERROR");
                strModel.FileSizeStr                            = AStoreXmlUtil.GetElementValue(strRoot, "fileSizeStr", "NULL ERROR");
                strModel.FirstNameStr                           = AStoreXmlUtil.GetElementValue(strRoot, "firstNameStr", "NULL ERROR");
                strModel.FreeStr                                = AStoreXmlUtil.GetElementValue(strRoot, "freeStr", "NULL ERROR");
                strModel.GetButtonStr                           = AStoreXmlUtil.GetElementValue(strRoot, "getButtonStr", "NULL ERROR");
                // "haveaCouponStr" keeps the lower-case a before "Coupon". An element named
                // "haveACouponStr" would be a different name and would not be the one requested
                // here.
                strModel.HaveaCouponStr                         = AStoreXmlUtil.GetElementValue(strRoot, "haveaCouponStr", "NULL ERROR");
                strModel.HighPriceStr                           = AStoreXmlUtil.GetElementValue(strRoot, "highPriceStr", "NULL ERROR");
                strModel.ImageStr                               = AStoreXmlUtil.GetElementValue(strRoot, "imageStr", "NULL ERROR");
                strModel.InCompatibleMsg                        = AStoreXmlUtil.GetElementValue(strRoot, "inCompatibleMsg", "NULL ERROR");
                strModel.InnovatorLink                          = AStoreXmlUtil.GetElementValue(strRoot, "innovatorLink", "NULL ERROR");
                strModel.InstallStr                             = AStoreXmlUtil.GetElementValue(strRoot, "installStr", "NULL ERROR");
                strModel.InvalidCouponNumber                    = AStoreXmlUtil.GetElementValue(strRoot, "invalidCouponNumber", "NULL ERROR");
                strModel.InvalidEmail                           = AStoreXmlUtil.GetElementValue(strRoot, "invalidEmail", "NULL ERROR");
                strModel.InvalidPassword                        = AStoreXmlUtil.GetElementValue(strRoot, "invalidPassword", "NULL ERROR");
                strModel.IssueCertificatesStr                   = AStoreXmlUtil.GetElementValue(strRoot, "issueCertificatesStr", "NULL ERROR");
                // "isuueNexpiryDateHeader" reaches its element only with this exact spelling and
                // casing, including the capital N inside it. The property IsuueNexpiryDateHeader
                // mirrors the tag but plays no part in the lookup.
                strModel.IsuueNexpiryDateHeader                 = AStoreXmlUtil.GetElementValue(strRoot, "isuueNexpiryDateHeader", "NULL ERROR");
                strModel.LastNameStr                            = AStoreXmlUtil.GetElementValue(strRoot, "lastNameStr", "NULL ERROR");
                strModel.LeftBlank                              = AStoreXmlUtil.GetElementValue(strRoot, "leftBlank", "NULL ERROR");
                strModel.LimitedOfferStr                        = AStoreXmlUtil.GetElementValue(strRoot, "limitedOfferStr", "NULL ERROR");
                // Several tags carry a capital N between two words: "listPriceNPricePaidHeader",
                // "purchaseNDiscountHeader", "mustAcceptTermsNConditions". That N is an ordinary
                // character of the element name and must keep its case for the names to match.
                strModel.ListPriceNPricePaidHeader              = AStoreXmlUtil.GetElementValue(strRoot, "listPriceNPricePaidHeader", "NULL ERROR");
                strModel.ListPriceStr                           = AStoreXmlUtil.GetElementValue(strRoot, "listPriceStr", "NULL ERROR");
                strModel.ListSortByStr                          = AStoreXmlUtil.GetElementValue(strRoot, "listSortByStr", "NULL ERROR");
                strModel.ListStr                                = AStoreXmlUtil.GetElementValue(strRoot, "listStr", "NULL ERROR");
                strModel.LowPriceStr                            = AStoreXmlUtil.GetElementValue(strRoot, "lowPriceStr", "NULL ERROR");
                strModel.ModeError                              = AStoreXmlUtil.GetElementValue(strRoot, "modeError", "NULL ERROR");
                strModel.ModifyButtonStr                        = AStoreXmlUtil.GetElementValue(strRoot, "modifyButtonStr", "NULL ERROR");
                strModel.ModifyPaymentStr                       = AStoreXmlUtil.GetElementValue(strRoot, "modifyPaymentStr", "NULL ERROR");
                strModel.MostRecentStr                          = AStoreXmlUtil.GetElementValue(strRoot, "mostRecentStr", "NULL ERROR");
                // "mrStr" and "msStr" differ by one character. Exchanging them would swap which
                // element fills which property, and this method would raise no error, since each
                // call just asks for the tag it is given.
                strModel.MrStr                                  = AStoreXmlUtil.GetElementValue(strRoot, "mrStr", "NULL ERROR");
                strModel.MsStr                                  = AStoreXmlUtil.GetElementValue(strRoot, "msStr", "NULL ERROR");
                // This tag and the later "CMustAcceptTermsNConditions" differ only by the leading
                // C. They are separate elements filling separate properties, and each is read
                // independently.
                strModel.MustAcceptTermsNConditions             = AStoreXmlUtil.GetElementValue(strRoot, "mustAcceptTermsNConditions", "NULL ERROR");
                strModel.MyCouponListHeader                     = AStoreXmlUtil.GetElementValue(strRoot, "myCouponListHeader", "NULL ERROR");
                strModel.MyCouponListNoItemDecStr               = AStoreXmlUtil.GetElementValue(strRoot, "myCouponListNoItemDecStr", "NULL ERROR");
                strModel.MyCouponListNoItemDecSubStr            = AStoreXmlUtil.GetElementValue(strRoot, "myCouponListNoItemDecSubStr", "NULL ERROR");
                strModel.MyprofileHeader                        = AStoreXmlUtil.GetElementValue(strRoot, "myprofileHeader", "NULL ERROR");
                strModel.MyQnaHeader                            = AStoreXmlUtil.GetElementValue(strRoot, "myQnaHeader", "NULL ERROR");
                strModel.MyRateStr                              = AStoreXmlUtil.GetElementValue(strRoot, "myRateStr", "NULL ERROR");
                strModel.NameHeaderStr                          = AStoreXmlUtil.GetElementValue(strRoot, "nameHeaderStr", "NULL ERROR");
                strModel.NewCouponRegistered                    = AStoreXmlUtil.GetElementValue(strRoot, "newCouponRegistered", "NULL ERROR");
                strModel.NewPassStr                             = AStoreXmlUtil.GetElementValue(strRoot, "newPassStr", "NULL ERROR");
                strModel.NoItemDecStr                           = AStoreXmlUtil.GetElementValue(strRoot, "noItemDecStr", "NULL ERROR");
                strModel.NoItemDecSubStr                        = AStoreXmlUtil.GetElementValue(strRoot, "noItemDecSubStr", "NULL ERROR");
                strModel.NoRegisteredPhone                      = AStoreXmlUtil.GetElementValue(strRoot, "noRegisteredPhone", "NULL ERROR");
                strModel.NormalSellerNSizeHeader                = AStoreXmlUtil.GetElementValue(strRoot, "normalSellerNSizeHeader", "NULL ERROR");
                strModel.NoStr                                  = AStoreXmlUtil.GetElementValue(strRoot, "noStr", "NULL ERROR");
                // The digits in "notInclude2000" are part of the tag like any other characters.
                // The whole string is passed on, so the XML element must carry the same digits.
                strModel.NotInclude2000                         = AStoreXmlUtil.GetElementValue(strRoot, "notInclude2000", "NULL ERROR");
                strModel.NotregisteredStr                       = AStoreXmlUtil.GetElementValue(strRoot, "notregisteredStr", "NULL ERROR");
                strModel.NoValidCouponStr                       = AStoreXmlUtil.GetElementValue(strRoot, "noValidCouponStr", "NULL ERROR");
                strModel.OkStr                                  = AStoreXmlUtil.GetElementValue(strRoot, "okStr", "NULL ERROR");
                strModel.OrderNoHeader                          = AStoreXmlUtil.GetElementValue(strRoot, "orderNoHeader", "NULL ERROR");
                strModel.OrderTotalStr                          = AStoreXmlUtil.GetElementValue(strRoot, "orderTotalStr", "NULL ERROR");
                strModel.OverviewStr                            = AStoreXmlUtil.GetElementValue(strRoot, "overviewStr", "NULL ERROR");
                strModel.PageStr                                = AStoreXmlUtil.GetElementValue(strRoot, "pageStr", "NULL ERROR");
                strModel.PaidStr                                = AStoreXmlUtil.GetElementValue(strRoot, "paidStr", "NULL ERROR");
                strModel.PasswordChanged                        = AStoreXmlUtil.GetElementValue(strRoot, "passwordChanged", "NULL ERROR");
                strModel.PasswordStr                            = AStoreXmlUtil.GetElementValue(strRoot, "passwordStr", "NULL ERROR");
                strModel.PaymentInformationStr                  = AStoreXmlUtil.GetElementValue(strRoot, "paymentInformationStr", "NULL ERROR");
                strModel.PaymentMethodStr                       = AStoreXmlUtil.GetElementValue(strRoot, "paymentMethodStr", "NULL ERROR");
                strModel.PersonalInformationStr                 = AStoreXmlUtil.GetElementValue(strRoot, "personalInformationStr", "NULL ERROR");
                strModel.PriceHeaderStr                         = AStoreXmlUtil.GetElementValue(strRoot, "priceHeaderStr", "NULL ERROR");
                strModel.PricePaidStr                           = AStoreXmlUtil.GetElementValue(strRoot, "pricePaidStr", "NULL ERROR");
                strModel.PrintStr                               = AStoreXmlUtil.GetElementValue(strRoot, "printStr", "NULL ERROR");
                strModel.PrivacyPolicyLink                      = AStoreXmlUtil.GetElementValue(strRoot, "privacyPolicyLink", "NULL ERROR");
                strModel.PropertyStr                            = AStoreXmlUtil.GetElementValue(strRoot, "propertyStr", "NULL ERROR");
                // "purchaseAppluCouponStr" must stay letter for letter as written. Any other
                // spelling asks for a different element name.
                strModel.PurchaseAppluCouponStr                 = AStoreXmlUtil.GetElementValue(strRoot, "purchaseAppluCouponStr", "NULL ERROR");
                strModel.PurchaseDateStr                        = AStoreXmlUtil.GetElementValue(strRoot, "purchaseDateStr", "NULL ERROR");
                strModel.PurchaseHistoryHeader                  = AStoreXmlUtil.GetElementValue(strRoot, "purchaseHistoryHeader", "NULL ERROR");
                strModel.PurchaseInformationStr                 = AStoreXmlUtil.GetElementValue(strRoot, "purchaseInformationStr", "NULL ERROR");
                strModel.PurchaseListNoItemDecStr               = AStoreXmlUtil.GetElementValue(strRoot, "purchaseListNoItemDecStr", "NULL ERROR");
                strModel.PurchaseNDiscountHeader                = AStoreXmlUtil.GetElementValue(strRoot, "purchaseNDiscountHeader", "NULL ERROR");
                strModel.PurchaseStr                            = AStoreXmlUtil.GetElementValue(strRoot, "purchaseStr", "NULL ERROR");
                strModel.RateStr                                = AStoreXmlUtil.GetElementValue(strRoot, "rateStr", "NULL ERROR");
                // "ratingalreadyRateErrMessageStr" has a lower-case a after "rating", while the
                // next tag, "ratingRatedByTheBuyerErrMessageStr", has a capital R there. Each
                // keeps its own casing because element names compare case-sensitively.
                strModel.RatingalreadyRateErrMessageStr         = AStoreXmlUtil.GetElementValue(strRoot, "ratingalreadyRateErrMessageStr", "NULL ERROR");
                strModel.RatingRatedByTheBuyerErrMessageStr     = AStoreXmlUtil.GetElementValue(strRoot, "ratingRatedByTheBuyerErrMessageStr", "NULL ERROR");
                strModel.RatingRecordedStr                      = AStoreXmlUtil.GetElementValue(strRoot, "ratingRecordedStr", "NULL ERROR");
                strModel.ReadyToUpdateStr                       = AStoreXmlUtil.GetElementValue(strRoot, "readyToUpdateStr", "NULL ERROR");
                strModel.ReceiptDateStr                         = AStoreXmlUtil.GetElementValue(strRoot, "receiptDateStr", "NULL ERROR");
                strModel.ReceiptHeader                          = AStoreXmlUtil.GetElementValue(strRoot, "receiptHeader", "NULL ERROR");
                // RecentDownLoadedComboStr is assigned here and again further down this block,
                // with the same tag and the same third argument. The property holds the later
                // call's result when the block ends.
                strModel.RecentDownLoadedComboStr               = AStoreXmlUtil.GetElementValue(strRoot, "recentDownLoadedComboStr", "NULL ERROR");
                strModel.RecentPurchasedStr                     = AStoreXmlUtil.GetElementValue(strRoot, "recentPurchasedStr", "NULL ERROR");
                strModel.RecentUpdateStr                        = AStoreXmlUtil.GetElementValue(strRoot, "recentUpdateStr", "NULL ERROR");
                strModel.RegDateHeaderStr                       = AStoreXmlUtil.GetElementValue(strRoot, "regDateHeaderStr", "NULL ERROR");
                strModel.RegStr                                 = AStoreXmlUtil.GetElementValue(strRoot, "regStr", "NULL ERROR");
                strModel.RegisteredStr                          = AStoreXmlUtil.GetElementValue(strRoot, "registeredStr", "NULL ERROR");
                strModel.RegistCouponHeader                     = AStoreXmlUtil.GetElementValue(strRoot, "registCouponHeader", "NULL ERROR");
                strModel.RegisterCouponStr                      = AStoreXmlUtil.GetElementValue(strRoot, "registerCouponStr", "NULL ERROR");
                strModel.RegisterMyCouponStr                    = AStoreXmlUtil.GetElementValue(strRoot, "registerMyCouponStr", "NULL ERROR");
                strModel.RegisterStr                            = AStoreXmlUtil.GetElementValue(strRoot, "registerStr", "NULL ERROR");
                strModel.RemoveStr                              = AStoreXmlUtil.GetElementValue(strRoot, "removeStr", "NULL ERROR");
                strModel.ReplyStr                               = AStoreXmlUtil.GetElementValue(strRoot, "replyStr", "NULL ERROR");
                // Second assignment of RecentDownLoadedComboStr in this block, repeating the
                // earlier tag. When editing this property, change both lines together so they keep
                // asking for the same element.
                strModel.RecentDownLoadedComboStr               = AStoreXmlUtil.GetElementValue(strRoot, "recentDownLoadedComboStr", "NULL ERROR");
                // "screeShotStr" has to match its XML element exactly. The property name
                // ScreeShotStr mirrors it, but only the string is used for the lookup.
                strModel.ScreeShotStr                           = AStoreXmlUtil.GetElementValue(strRoot, "screeShotStr", "NULL ERROR");
                strModel.SearchResultTitleStr                   = AStoreXmlUtil.GetElementValue(strRoot, "searchResultTitleStr", "NULL ERROR");
                strModel.SeeAllButtonStr                        = AStoreXmlUtil.GetElementValue(strRoot, "seeAllButtonStr", "NULL ERROR");
                strModel.SelectCategoryStr                      = AStoreXmlUtil.GetElementValue(strRoot, "selectCategoryStr", "NULL ERROR");
                strModel.SellerHeaderStr                        = AStoreXmlUtil.GetElementValue(strRoot, "sellerHeaderStr", "NULL ERROR");
                strModel.ShareViaEmailStr                       = AStoreXmlUtil.GetElementValue(strRoot, "shareViaEmailStr", "NULL ERROR");
                strModel.SiteMapLink                            = AStoreXmlUtil.GetElementValue(strRoot, "siteMapLink", "NULL ERROR");
                strModel.SpecialDiscountChanceStr               = AStoreXmlUtil.GetElementValue(strRoot, "specialDiscountChanceStr", "NULL ERROR");
                strModel.StatusHeaderStr                        = AStoreXmlUtil.GetElementValue(strRoot, "statusHeaderStr", "NULL ERROR");
                strModel.SubmitStr                              = AStoreXmlUtil.GetElementValue(strRoot, "submitStr", "NULL ERROR");
                strModel.TitleHeaderStr                         = AStoreXmlUtil.GetElementValue(strRoot, "titleHeaderStr", "NULL ERROR");
                strModel.TitleNCategoryHeader                   = AStoreXmlUtil.GetElementValue(strRoot, "titleNCategoryHeader", "NULL ERROR");
                strModel.TryButtonStr                           = AStoreXmlUtil.GetElementValue(strRoot, "tryButtonStr", "NULL ERROR");
                strModel.UpdatePurchaseStr                      = AStoreXmlUtil.GetElementValue(strRoot, "updatePurchaseStr", "NULL ERROR");
                strModel.UpdateStr                              = AStoreXmlUtil.GetElementValue(strRoot, "updateStr", "NULL ERROR");
                strModel.VersionStr                             = AStoreXmlUtil.GetElementValue(strRoot, "versionStr", "NULL ERROR");
                strModel.ViewCompatibilityListStr               = AStoreXmlUtil.GetElementValue(strRoot, "viewCompatibilityListStr", "NULL ERROR");
                strModel.ViewEligibleStr                        = AStoreXmlUtil.GetElementValue(strRoot, "viewEligibleStr", "NULL ERROR");
                strModel.ViewMyCouponStr                        = AStoreXmlUtil.GetElementValue(strRoot, "viewMyCouponStr", "NULL ERROR");
                strModel.WishListHeaderStr                      = AStoreXmlUtil.GetElementValue(strRoot, "wishListHeaderStr", "NULL ERROR");
                // YesStr ends the first group. The entries after the blank line use the same
                // lower-case-first convention but follow no alphabetical order, so a tag there
                // must be searched for by name.
                strModel.YesStr                                 = AStoreXmlUtil.GetElementValue(strRoot, "yesStr", "NULL ERROR");

                // These entries read from the same "stringResource" element as the group above.
                // The blank line only separates them in the source and changes nothing at run
                // time.
                strModel.SettingCurrentStoreStr                 = AStoreXmlUtil.GetElementValue(strRoot, "settingCurrentStoreStr", "NULL ERROR");
                // "becomaParterStr" must keep this exact spelling to match its element. The
                // property BecomaParterStr mirrors the tag.
                strModel.BecomaParterStr                        = AStoreXmlUtil.GetElementValue(strRoot, "becomaParterStr", "NULL ERROR");
                // Link-named properties such as AppsTvLink and MobileDeviceLink are filled exactly
                // like the text properties. This method does no URI parsing or checking, so
                // whatever string comes back is stored.
                strModel.AppsTvLink                             = AStoreXmlUtil.GetElementValue(strRoot, "appsTvLink", "NULL ERROR");
                strModel.MobileDeviceLink                       = AStoreXmlUtil.GetElementValue(strRoot, "mobileDeviceLink", "NULL ERROR");
                strModel.SelectPhoneStr                         = AStoreXmlUtil.GetElementValue(strRoot, "selectPhoneStr", "NULL ERROR");
                strModel.MyDownloadsStr                         = AStoreXmlUtil.GetElementValue(strRoot, "myDownloadsStr", "NULL ERROR");
                strModel.GoToMyDownloadsStr                     = AStoreXmlUtil.GetElementValue(strRoot, "goToMyDownloadsStr", "NULL ERROR");
                strModel.InstallingStr                          = AStoreXmlUtil.GetElementValue(strRoot, "installingStr", "NULL ERROR");
                strModel.ErrorStr                               = AStoreXmlUtil.GetElementValue(strRoot, "errorStr", "NULL ERROR");
                strModel.SupportStr                             = AStoreXmlUtil.GetElementValue(strRoot, "supportStr", "NULL ERROR");
                strModel.UserGuideStr                           = AStoreXmlUtil.GetElementValue(strRoot, "userGuideStr", "NULL ERROR");
                strModel.FaqStr                                 = AStoreXmlUtil.GetElementValue(strRoot, "faqStr", "NULL ERROR");
                strModel.NoticeStr                              = AStoreXmlUtil.GetElementValue(strRoot, "noticeStr", "NULL ERROR");
                strModel.OnlineSupportStr                       = AStoreXmlUtil.GetElementValue(strRoot, "onlineSupportStr", "NULL ERROR");
                strModel.PartnerDeveloper                       = AStoreXmlUtil.GetElementValue(strRoot, "partnerDeveloper", "NULL ERROR");
                strModel.ReleasedStr                            = AStoreXmlUtil.GetElementValue(strRoot, "releasedStr", "NULL ERROR");
                strModel.ViewPurchaseHistoryStr                 = AStoreXmlUtil.GetElementValue(strRoot, "viewPurchaseHistoryStr", "NULL ERROR");
                strModel.MyDownloadTopAreaStr                   = AStoreXmlUtil.GetElementValue(strRoot, "myDownloadTopAreaStr", "NULL ERROR");
                strModel.MyPageStr                              = AStoreXmlUtil.GetElementValue(strRoot, "myPageStr", "NULL ERROR");
                // "signInStr", "signOutStr" and "signUpStr" differ by a few letters and fill three
                // separate properties. A mistyped tag here would quietly fill one property from
                // another's element.
                strModel.SignInStr                              = AStoreXmlUtil.GetElementValue(strRoot, "signInStr", "NULL ERROR");
                strModel.SignOutStr                             = AStoreXmlUtil.GetElementValue(strRoot, "signOutStr", "NULL ERROR");
                // SignUpStr ends the lower-case-first tags. In the groups that follow, the tag
                // keeps the property name's own leading capital, so how to write a new tag depends
                // on which group it joins.
                strModel.SignUpStr                              = AStoreXmlUtil.GetElementValue(strRoot, "signUpStr", "NULL ERROR");

                // In this group the tag is the property name unchanged, starting with a capital C:
                // CAdditionalInfo reads "CAdditionalInfo", not "cAdditionalInfo". Element names
                // are case-sensitive, so applying the first group's lower-case rule here would
                // request a different name.
                strModel.CAdditionalInfo                        = AStoreXmlUtil.GetElementValue(strRoot, "CAdditionalInfo", "NULL ERROR");
                strModel.CAddToWishlist                         = AStoreXmlUtil.GetElementValue(strRoot, "CAddToWishlist", "NULL ERROR");
                // "CAllFieldMullFill" must stay exactly as written to reach its element. It is
                // unrelated in the lookup to "allRequiredFieldMustFill" in the first group.
                strModel.CAllFieldMullFill                      = AStoreXmlUtil.GetElementValue(strRoot, "CAllFieldMullFill", "NULL ERROR");
                strModel.CAppDoesnotExist                       = AStoreXmlUtil.GetElementValue(strRoot, "CAppDoesnotExist", "NULL ERROR");
                strModel.CAppInstallDesc                        = AStoreXmlUtil.GetElementValue(strRoot, "CAppInstallDesc", "NULL ERROR");
                strModel.CApplication                           = AStoreXmlUtil.GetElementValue(strRoot, "CApplication", "NULL ERROR");
                strModel.CAutoLogin                             = AStoreXmlUtil.GetElementValue(strRoot, "CAutoLogin", "NULL ERROR");
                strModel.CCannotUseSpecialChars                 = AStoreXmlUtil.GetElementValue(strRoot, "CCannotUseSpecialChars", "NULL ERROR");
                strModel.CChangeCountryMsg                      = AStoreXmlUtil.GetElementValue(strRoot, "CChangeCountryMsg", "NULL ERROR");
                // "CCHP_Msg1" through "CCHP_TempPW" contain underscores, which are legal in XML
                // element names. They are compared in full, underscore and casing included.
                strModel.CCHP_Msg1                              = AStoreXmlUtil.GetElementValue(strRoot, "CCHP_Msg1", "NULL ERROR");
                strModel.CCHP_Msg2                              = AStoreXmlUtil.GetElementValue(strRoot, "CCHP_Msg2", "NULL ERROR");
                strModel.CCHP_Subtitle                          = AStoreXmlUtil.GetElementValue(strRoot, "CCHP_Subtitle", "NULL ERROR");
                strModel.CCHP_TempPW                            = AStoreXmlUtil.GetElementValue(strRoot, "CCHP_TempPW", "NULL ERROR");
                strModel.CConfirm                               = AStoreXmlUtil.GetElementValue(strRoot, "CConfirm", "NULL ERROR");
                strModel.CConnectPhone                          = AStoreXmlUtil.GetElementValue(strRoot, "CConnectPhone", "NULL ERROR");
                strModel.CConnectPhoneToInstall                 = AStoreXmlUtil.GetElementValue(strRoot, "CConnectPhoneToInstall", "NULL ERROR");
                // "CDefaultPhoneDiscription" and "CDefaultPhoneDiscription2" are distinct tags,
                // and the trailing 2 belongs to the second name. Dropping that digit would make
                // both properties ask for the same element.
                strModel.CDefaultPhoneDiscription               = AStoreXmlUtil.GetElementValue(strRoot, "CDefaultPhoneDiscription", "NULL ERROR");
                strModel.CDefaultPhoneDiscription2              = AStoreXmlUtil.GetElementValue(strRoot, "CDefaultPhoneDiscription2", "NULL ERROR");
                strModel.CDelAppsTitle                          = AStoreXmlUtil.GetElementValue(strRoot, "CDelAppsTitle", "NULL ERROR");
                strModel.CDeleteCommentConfirm                  = AStoreXmlUtil.GetElementValue(strRoot, "CDeleteCommentConfirm", "NULL ERROR");
                strModel.CDirectInput                           = AStoreXmlUtil.GetElementValue(strRoot, "CDirectInput", "NULL ERROR");
                strModel.CDisclaimerCheck                       = AStoreXmlUtil.GetElementValue(strRoot, "CDisclaimerCheck", "NULL ERROR");
                strModel.CDisclaimerTitle                       = AStoreXmlUtil.GetElementValue(strRoot, "CDisclaimerTitle", "NULL ERROR");
                strModel.CDownloadComplete                      = AStoreXmlUtil.GetElementValue(strRoot, "CDownloadComplete", "NULL ERROR");
                strModel.CDownloading                           = AStoreXmlUtil.GetElementValue(strRoot, "CDownloading", "NULL ERROR");
                strModel.CEligibleItemDiscription               = AStoreXmlUtil.GetElementValue(strRoot, "CEligibleItemDiscription", "NULL ERROR");
                strModel.CEmailAlreadyUsed                      = AStoreXmlUtil.GetElementValue(strRoot, "CEmailAlreadyUsed", "NULL ERROR");
                strModel.CEmailCanbeMembershipID                = AStoreXmlUtil.GetElementValue(strRoot, "CEmailCanbeMembershipID", "NULL ERROR");
                strModel.CEmailPWInvalid                        = AStoreXmlUtil.GetElementValue(strRoot, "CEmailPWInvalid", "NULL ERROR");
                // CEmailSubscription here and EmailSubscriptionStr in the first group read
                // different elements, "CEmailSubscription" and "emailSubscriptionStr". Each needs
                // its own element in the XML.
                strModel.CEmailSubscription                     = AStoreXmlUtil.GetElementValue(strRoot, "CEmailSubscription", "NULL ERROR"); 
                strModel.CEnterOwnCouponNumber                  = AStoreXmlUtil.GetElementValue(strRoot, "CEnterOwnCouponNumber", "NULL ERROR");
                strModel.CExpiryDate                            = AStoreXmlUtil.GetElementValue(strRoot, "CExpiryDate", "NULL ERROR");
                strModel.CFileError                             = AStoreXmlUtil.GetElementValue(strRoot, "CFileError", "NULL ERROR");
                strModel.CFindAgain                             = AStoreXmlUtil.GetElementValue(strRoot, "CFindAgain", "NULL ERROR");
                strModel.CFindEmail                             = AStoreXmlUtil.GetElementValue(strRoot, "CFindEmail", "NULL ERROR");
                strModel.CFindEmailFailure                      = AStoreXmlUtil.GetElementValue(strRoot, "CFindEmailFailure", "NULL ERROR");
                strModel.CFindEmailPW                           = AStoreXmlUtil.GetElementValue(strRoot, "CFindEmailPW", "NULL ERROR");
                strModel.CFindPW                                = AStoreXmlUtil.GetElementValue(strRoot, "CFindPW", "NULL ERROR");
                strModel.CFindPWIntro                           = AStoreXmlUtil.GetElementValue(strRoot, "CFindPWIntro", "NULL ERROR");
                strModel.CGenderTitle                           = AStoreXmlUtil.GetElementValue(strRoot, "CGenderTitle", "NULL ERROR");
                strModel.CGetPW                                 = AStoreXmlUtil.GetElementValue(strRoot, "CGetPW", "NULL ERROR");
                // "CID" matches only an element named exactly that. "Cid" or "cID" would be other
                // names.
                strModel.CID                                    = AStoreXmlUtil.GetElementValue(strRoot, "CID", "NULL ERROR");
                strModel.CInsertComment                         = AStoreXmlUtil.GetElementValue(strRoot, "CInsertComment", "NULL ERROR");
                strModel.CInstallComplete                       = AStoreXmlUtil.GetElementValue(strRoot, "CInstallComplete", "NULL ERROR");
                strModel.CInstallError                          = AStoreXmlUtil.GetElementValue(strRoot, "CInstallError", "NULL ERROR");
                strModel.CInvalidEmail                          = AStoreXmlUtil.GetElementValue(strRoot, "CInvalidEmail", "NULL ERROR");
                strModel.CInvalidInfo                           = AStoreXmlUtil.GetElementValue(strRoot, "CInvalidInfo", "NULL ERROR");
                // CLiveUpdateDesc1, CLiveUpdateDesc2 and CLiveUpdateDesc3 differ only in their
                // final digit. Each property receives the element whose name ends in the same
                // digit.
                strModel.CLiveUpdateDesc1                       = AStoreXmlUtil.GetElementValue(strRoot, "CLiveUpdateDesc1", "NULL ERROR");
                strModel.CLiveUpdateDesc2                       = AStoreXmlUtil.GetElementValue(strRoot, "CLiveUpdateDesc2", "NULL ERROR");
                strModel.CLiveUpdateDesc3                       = AStoreXmlUtil.GetElementValue(strRoot, "CLiveUpdateDesc3", "NULL ERROR");
                strModel.CModifyComment                         = AStoreXmlUtil.GetElementValue(strRoot, "CModifyComment", "NULL ERROR");
                strModel.CModifyProfileConfirmMsg               = AStoreXmlUtil.GetElementValue(strRoot, "CModifyProfileConfirmMsg", "NULL ERROR");
                strModel.CMustAcceptTermsNConditions            = AStoreXmlUtil.GetElementValue(strRoot, "CMustAcceptTermsNConditions", "NULL ERROR");
                strModel.CNetworkError                          = AStoreXmlUtil.GetElementValue(strRoot, "CNetworkError", "NULL ERROR");
                strModel.CNetworkErrorDesc                      = AStoreXmlUtil.GetElementValue(strRoot, "CNetworkErrorDesc", "NULL ERROR");
                strModel.CNewPWInfo                             = AStoreXmlUtil.GetElementValue(strRoot, "CNewPWInfo", "NULL ERROR");
                strModel.CNewPWSent                             = AStoreXmlUtil.GetElementValue(strRoot, "CNewPWSent", "NULL ERROR");
                // "CNomalError" is compared exactly against the element name and must keep this
                // spelling. CNetworkError and CNetworkErrorDesc just above are separate keys.
                strModel.CNomalError                            = AStoreXmlUtil.GetElementValue(strRoot, "CNomalError", "NULL ERROR");
                strModel.CNoSelectedApp                         = AStoreXmlUtil.GetElementValue(strRoot, "CNoSelectedApp", "NULL ERROR");
                strModel.CNoSupportPhone                        = AStoreXmlUtil.GetElementValue(strRoot, "CNoSupportPhone", "NULL ERROR");
                strModel.CNotSupportConnDevice                  = AStoreXmlUtil.GetElementValue(strRoot, "CNotSupportConnDevice", "NULL ERROR");
                // "CODCSignUpIntro" and "CODCUpdateNow" share a prefix, but each call passes its
                // whole tag. Nothing here groups or matches tags by prefix.
                strModel.CODCSignUpIntro                        = AStoreXmlUtil.GetElementValue(strRoot, "CODCSignUpIntro", "NULL ERROR");
                strModel.CODCUpdateNow                          = AStoreXmlUtil.GetElementValue(strRoot, "CODCUpdateNow", "NULL ERROR");
                strModel.CPhoneIsInInstallationProcess          = AStoreXmlUtil.GetElementValue(strRoot, "CPhoneIsInInstallationProcess", "NULL ERROR");
                strModel.CPlzEnterNameNBirthday                 = AStoreXmlUtil.GetElementValue(strRoot, "CPlzEnterNameNBirthday", "NULL ERROR");
                strModel.CPlzRegisterCard                       = AStoreXmlUtil.GetElementValue(strRoot, "CPlzRegisterCard", "NULL ERROR");
                strModel.CPrintingReceipt                       = AStoreXmlUtil.GetElementValue(strRoot, "CPrintingReceipt", "NULL ERROR");
                strModel.CPropFileType                          = AStoreXmlUtil.GetElementValue(strRoot, "CPropFileType", "NULL ERROR");
                strModel.CPropImportDate                        = AStoreXmlUtil.GetElementValue(strRoot, "CPropImportDate", "NULL ERROR");
                strModel.CPropInstallDate                       = AStoreXmlUtil.GetElementValue(strRoot, "CPropInstallDate", "NULL ERROR");
                strModel.CPropPurchaseAccount                   = AStoreXmlUtil.GetElementValue(strRoot, "CPropPurchaseAccount", "NULL ERROR");
                strModel.CPurchaseNPayment                      = AStoreXmlUtil.GetElementValue(strRoot, "CPurchaseNPayment", "NULL ERROR");
                strModel.CReceiptSentEmail                      = AStoreXmlUtil.GetElementValue(strRoot, "CReceiptSentEmail", "NULL ERROR");
                strModel.CRememberEmail                         = AStoreXmlUtil.GetElementValue(strRoot, "CRememberEmail", "NULL ERROR");
                strModel.CSearch                                = AStoreXmlUtil.GetElementValue(strRoot, "CSearch", "NULL ERROR");
                strModel.CSearchSummaryDesc                     = AStoreXmlUtil.GetElementValue(strRoot, "CSearchSummaryDesc", "NULL ERROR");
                strModel.CSelectACoupon                         = AStoreXmlUtil.GetElementValue(strRoot, "CSelectACoupon", "NULL ERROR");
                strModel.CSelectDefaultPhone                    = AStoreXmlUtil.GetElementValue(strRoot, "CSelectDefaultPhone", "NULL ERROR");
                strModel.CSelectYourPhone                       = AStoreXmlUtil.GetElementValue(strRoot, "CSelectYourPhone", "NULL ERROR");
                strModel.CServiceUnstable                       = AStoreXmlUtil.GetElementValue(strRoot, "CServiceUnstable", "NULL ERROR");
                strModel.CSFCLoginIntro                         = AStoreXmlUtil.GetElementValue(strRoot, "CSFCLoginIntro", "NULL ERROR");
                strModel.CSFCSignInDescription                  = AStoreXmlUtil.GetElementValue(strRoot, "CSFCSignInDescription", "NULL ERROR");
                strModel.CShowAll                               = AStoreXmlUtil.GetElementValue(strRoot, "CShowAll", "NULL ERROR");
                strModel.CSignUpCongratulationsMsg              = AStoreXmlUtil.GetElementValue(strRoot, "CSignUpCongratulationsMsg", "NULL ERROR");
                strModel.CSignUpIntro1                          = AStoreXmlUtil.GetElementValue(strRoot, "CSignUpIntro1", "NULL ERROR");
                strModel.CSignUpIntro2                          = AStoreXmlUtil.GetElementValue(strRoot, "CSignUpIntro2", "NULL ERROR");
                strModel.CSignUpIntro3                          = AStoreXmlUtil.GetElementValue(strRoot, "CSignUpIntro3", "NULL ERROR");
                strModel.CSpecialCharError                      = AStoreXmlUtil.GetElementValue(strRoot, "CSpecialCharError", "NULL ERROR");
                strModel.CStore                                 = AStoreXmlUtil.GetElementValue(strRoot, "CStore", "NULL ERROR");
                strModel.CStoreInfo                             = AStoreXmlUtil.GetElementValue(strRoot, "CStoreInfo", "NULL ERROR");
                strModel.CStoreInformationDescription           = AStoreXmlUtil.GetElementValue(strRoot, "CStoreInformationDescription", "NULL ERROR");
                strModel.CSuccessfullyRegistered                = AStoreXmlUtil.GetElementValue(strRoot, "CSuccessfullyRegistered", "NULL ERROR");
                strModel.CTermsNConditions                      = AStoreXmlUtil.GetElementValue(strRoot, "CTermsNConditions", "NULL ERROR");
                // "CTermsNConditionsDescription_Full" combines a capital N and an underscore. Both
                // must be kept exactly for the name to match, and it is a different key from
                // "CTermsNConditions" just above.
                strModel.CTermsNConditionsDescription_Full      = AStoreXmlUtil.GetElementValue(strRoot, "CTermsNConditionsDescription_Full", "NULL ERROR");
                strModel.CValideEmail                           = AStoreXmlUtil.GetElementValue(strRoot, "CValideEmail", "NULL ERROR");
                // "Cwarning" has a lower-case w, unlike the rest of the C group. An element named
                // "CWarning" would be a different name. The property Cwarning mirrors the tag.
                strModel.Cwarning                               = AStoreXmlUtil.GetElementValue(strRoot, "Cwarning", "NULL ERROR");
                // CWelcome ends the C group. The numbered group below also uses the property name
                // unchanged as its tag, so AQuavilorApps001 reads "AQuavilorApps001".
                strModel.CWelcome                               = AStoreXmlUtil.GetElementValue(strRoot, "CWelcome", "NULL ERROR");

                // The numbered keys below are not contiguous; many numbers in the sequence are
                // absent. Each property must be paired with the element of the same number. Adding
                // a key means adding both the property and a line here with the matching number,
                // not renumbering existing ones. The three-digit numbers keep leading zeros, so
                // "AQuavilorApps001" and "AQuavilorApps1" are different tags.
                strModel.AQuavilorApps001                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps001", "NULL ERROR");
                // After AQuavilorApps002 the next entry is AQuavilorApps015. No line here reads
                // numbers 003 through 014, so those elements are not read by this method even if
                // the XML contains them.
                strModel.AQuavilorApps002                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps002", "NULL ERROR");
                strModel.AQuavilorApps015                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps015", "NULL ERROR");
                strModel.AQuavilorApps017                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps017", "NULL ERROR");
                strModel.AQuavilorApps022                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps022", "NULL ERROR");
                strModel.AQuavilorApps023                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps023", "NULL ERROR");
                strModel.AQuavilorApps024                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps024", "NULL ERROR");
                strModel.AQuavilorApps026                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps026", "NULL ERROR");
                strModel.AQuavilorApps027                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps027", "NULL ERROR");
                strModel.AQuavilorApps028                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps028", "NULL ERROR");
                strModel.AQuavilorApps029                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps029", "NULL ERROR");
                strModel.AQuavilorApps036                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps036", "NULL ERROR");
                strModel.AQuavilorApps040                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps040", "NULL ERROR");
                strModel.AQuavilorApps044                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps044", "NULL ERROR");
                strModel.AQuavilorApps045                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps045", "NULL ERROR");
                strModel.AQuavilorApps048                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps048", "NULL ERROR");
                strModel.AQuavilorApps053                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps053", "NULL ERROR");
                strModel.AQuavilorApps054                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps054", "NULL ERROR");
                strModel.AQuavilorApps057                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps057", "NULL ERROR");
                strModel.AQuavilorApps063                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps063", "NULL ERROR");
                strModel.AQuavilorApps067                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps067", "NULL ERROR");
                strModel.AQuavilorApps068                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps068", "NULL ERROR");
                strModel.AQuavilorApps070                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps070", "NULL ERROR");
                strModel.AQuavilorApps073                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps073", "NULL ERROR");
                strModel.AQuavilorApps077                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps077", "NULL ERROR");
                strModel.AQuavilorApps091                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps091", "NULL ERROR");
                strModel.AQuavilorApps092                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps092", "NULL ERROR");
                strModel.AQuavilorApps102                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps102", "NULL ERROR");
                strModel.AQuavilorApps106                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps106", "NULL ERROR");
                strModel.AQuavilorApps110                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps110", "NULL ERROR");
                strModel.AQuavilorApps116                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps116", "NULL ERROR");
                strModel.AQuavilorApps117                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps117", "NULL ERROR");
                strModel.AQuavilorApps118                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps118", "NULL ERROR");
                strModel.AQuavilorApps119                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps119", "NULL ERROR");
                strModel.AQuavilorApps120                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps120", "NULL ERROR");
                strModel.AQuavilorApps125                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps125", "NULL ERROR");
                strModel.AQuavilorApps126                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps126", "NULL ERROR");
                strModel.AQuavilorApps127                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps127", "NULL ERROR");
                strModel.AQuavilorApps128                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps128", "NULL ERROR");
                strModel.AQuavilorApps129                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps129", "NULL ERROR");
                strModel.AQuavilorApps131                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps131", "NULL ERROR");
                strModel.AQuavilorApps133                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps133", "NULL ERROR");
                strModel.AQuavilorApps135                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps135", "NULL ERROR");
                strModel.AQuavilorApps137                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps137", "NULL ERROR");
                strModel.AQuavilorApps139                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps139", "NULL ERROR");
                strModel.AQuavilorApps140                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps140", "NULL ERROR");
                strModel.AQuavilorApps141                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps141", "NULL ERROR");
                strModel.AQuavilorApps142                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps142", "NULL ERROR");
                strModel.AQuavilorApps143                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps143", "NULL ERROR");
                strModel.AQuavilorApps144                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps144", "NULL ERROR");
                strModel.AQuavilorApps147                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps147", "NULL ERROR");
                strModel.AQuavilorApps148                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps148", "NULL ERROR");
                strModel.AQuavilorApps149                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps149", "NULL ERROR");
                strModel.AQuavilorApps150                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps150", "NULL ERROR");
                strModel.AQuavilorApps152                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps152", "NULL ERROR");
                strModel.AQuavilorApps154                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps154", "NULL ERROR");
                strModel.AQuavilorApps157                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps157", "NULL ERROR");
                strModel.AQuavilorApps158                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps158", "NULL ERROR");
                strModel.AQuavilorApps159                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps159", "NULL ERROR");
                strModel.AQuavilorApps160                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps160", "NULL ERROR");
                strModel.AQuavilorApps161                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps161", "NULL ERROR");
                strModel.AQuavilorApps162                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps162", "NULL ERROR");
                strModel.AQuavilorApps163                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps163", "NULL ERROR");
                strModel.AQuavilorApps164                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps164", "NULL ERROR");
                strModel.AQuavilorApps165                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps165", "NULL ERROR");
                strModel.AQuavilorApps166                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps166", "NULL ERROR");
                strModel.AQuavilorApps167                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps167", "NULL ERROR");
                strModel.AQuavilorApps169                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps169", "NULL ERROR");
                strModel.AQuavilorApps170                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps170", "NULL ERROR");
                strModel.AQuavilorApps171                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps171", "NULL ERROR");
                strModel.AQuavilorApps172                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps172", "NULL ERROR");
                strModel.AQuavilorApps173                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps173", "NULL ERROR");
                strModel.AQuavilorApps176                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps176", "NULL ERROR");
                strModel.AQuavilorApps177                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps177", "NULL ERROR");
                strModel.AQuavilorApps181                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps181", "NULL ERROR");
                strModel.AQuavilorApps182                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps182", "NULL ERROR");
                strModel.AQuavilorApps184                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps184", "NULL ERROR");
                strModel.AQuavilorApps185                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps185", "NULL ERROR");
                strModel.AQuavilorApps186                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps186", "NULL ERROR");
                strModel.AQuavilorApps187                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps187", "NULL ERROR");
                strModel.AQuavilorApps188                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps188", "NULL ERROR");
                strModel.AQuavilorApps189                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps189", "NULL ERROR");
                strModel.AQuavilorApps190                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps190", "NULL ERROR");
                strModel.AQuavilorApps191                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps191", "NULL ERROR");
                strModel.AQuavilorApps192                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps192", "NULL ERROR");
                strModel.AQuavilorApps193                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps193", "NULL ERROR");
                strModel.AQuavilorApps194                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps194", "NULL ERROR");
                strModel.AQuavilorApps195                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps195", "NULL ERROR");
                strModel.AQuavilorApps196                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps196", "NULL ERROR");
                strModel.AQuavilorApps197                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps197", "NULL ERROR");
                strModel.AQuavilorApps198                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps198", "NULL ERROR");
                strModel.AQuavilorApps199                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps199", "NULL ERROR");
                strModel.AQuavilorApps203                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps203", "NULL ERROR");
                strModel.AQuavilorApps208                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps208", "NULL ERROR");
                strModel.AQuavilorApps209                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps209", "NULL ERROR");
                strModel.AQuavilorApps211                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps211", "NULL ERROR");
                strModel.AQuavilorApps212                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps212", "NULL ERROR");
                strModel.AQuavilorApps213                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps213", "NULL ERROR");
                strModel.AQuavilorApps214                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps214", "NULL ERROR");
                strModel.AQuavilorApps215                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps215", "NULL ERROR");
                strModel.AQuavilorApps216                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps216", "NULL ERROR");
                strModel.AQuavilorApps217                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps217", "NULL ERROR");
                strModel.AQuavilorApps218                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps218", "NULL ERROR");
                strModel.AQuavilorApps219                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps219", "NULL ERROR");
                strModel.AQuavilorApps220                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps220", "NULL ERROR");
                strModel.AQuavilorApps222                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps222", "NULL ERROR");
                strModel.AQuavilorApps224                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps224", "NULL ERROR");
                strModel.AQuavilorApps226                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps226", "NULL ERROR");
                strModel.AQuavilorApps227                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps227", "NULL ERROR");
                strModel.AQuavilorApps228                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps228", "NULL ERROR");
                strModel.AQuavilorApps229                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps229", "NULL ERROR");
                strModel.AQuavilorApps230                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps230", "NULL ERROR");
                strModel.AQuavilorApps231                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps231", "NULL ERROR");
                strModel.AQuavilorApps232                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps232", "NULL ERROR");
                strModel.AQuavilorApps233                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps233", "NULL ERROR");
                strModel.AQuavilorApps234                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps234", "NULL ERROR");
                strModel.AQuavilorApps235                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps235", "NULL ERROR");
                strModel.AQuavilorApps236                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps236", "NULL ERROR");
                strModel.AQuavilorApps237                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps237", "NULL ERROR");
                strModel.AQuavilorApps238                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps238", "NULL ERROR");
                strModel.AQuavilorApps239                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps239", "NULL ERROR");
                strModel.AQuavilorApps240                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps240", "NULL ERROR");
                strModel.AQuavilorApps241                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps241", "NULL ERROR");
                strModel.AQuavilorApps244                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps244", "NULL ERROR");
                strModel.AQuavilorApps245                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps245", "NULL ERROR");
                strModel.AQuavilorApps246                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps246", "NULL ERROR");
                strModel.AQuavilorApps247                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps247", "NULL ERROR");
                strModel.AQuavilorApps248                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps248", "NULL ERROR");
                // AQuavilorApps248 is followed by AQuavilorApps255, so tags 249 through 254 are
                // not requested here. AQuavilorApps259 is likewise skipped a few entries below.
                strModel.AQuavilorApps255                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps255", "NULL ERROR");
                strModel.AQuavilorApps256                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps256", "NULL ERROR");
                strModel.AQuavilorApps257                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps257", "NULL ERROR");
                strModel.AQuavilorApps258                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps258", "NULL ERROR");
                strModel.AQuavilorApps260                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps260", "NULL ERROR");
                strModel.AQuavilorApps261                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps261", "NULL ERROR");
                strModel.AQuavilorApps262                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps262", "NULL ERROR");
                strModel.AQuavilorApps263                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps263", "NULL ERROR");
                strModel.AQuavilorApps265                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps265", "NULL ERROR");
                strModel.AQuavilorApps268                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps268", "NULL ERROR");
                strModel.AQuavilorApps270                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps270", "NULL ERROR");
                strModel.AQuavilorApps272                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps272", "NULL ERROR");
                strModel.AQuavilorApps273                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps273", "NULL ERROR");
                strModel.AQuavilorApps274                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps274", "NULL ERROR");
                strModel.AQuavilorApps275                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps275", "NULL ERROR");
                strModel.AQuavilorApps276                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps276", "NULL ERROR");
                strModel.AQuavilorApps277                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps277", "NULL ERROR");
                strModel.AQuavilorApps278                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps278", "NULL ERROR");
                strModel.AQuavilorApps279                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps279", "NULL ERROR");
                strModel.AQuavilorApps280                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps280", "NULL ERROR");
                strModel.AQuavilorApps281                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps281", "NULL ERROR");
                strModel.AQuavilorApps282                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps282", "NULL ERROR");
                strModel.AQuavilorApps283                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps283", "NULL ERROR");
                strModel.AQuavilorApps284                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps284", "NULL ERROR");
                strModel.AQuavilorApps285                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps285", "NULL ERROR");
                strModel.AQuavilorApps286                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps286", "NULL ERROR");
                strModel.AQuavilorApps287                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps287", "NULL ERROR");
                strModel.AQuavilorApps288                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps288", "NULL ERROR");
                strModel.AQuavilorApps289                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps289", "NULL ERROR");
                strModel.AQuavilorApps290                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps290", "NULL ERROR");
                strModel.AQuavilorApps291                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps291", "NULL ERROR");
                strModel.AQuavilorApps292                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps292", "NULL ERROR");
                strModel.AQuavilorApps293                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps293", "NULL ERROR");
                strModel.AQuavilorApps294                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps294", "NULL ERROR");
                strModel.AQuavilorApps295                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps295", "NULL ERROR");
                strModel.AQuavilorApps296                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps296", "NULL ERROR");
                strModel.AQuavilorApps297                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps297", "NULL ERROR");
                strModel.AQuavilorApps298                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps298", "NULL ERROR");
                strModel.AQuavilorApps299                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps299", "NULL ERROR");
                strModel.AQuavilorApps300                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps300", "NULL ERROR");
                strModel.AQuavilorApps301                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps301", "NULL ERROR");
                strModel.AQuavilorApps302                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps302", "NULL ERROR");
                strModel.AQuavilorApps303                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps303", "NULL ERROR");
                strModel.AQuavilorApps304                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps304", "NULL ERROR");
                strModel.AQuavilorApps305                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps305", "NULL ERROR");
                strModel.AQuavilorApps306                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps306", "NULL ERROR");
                strModel.AQuavilorApps307                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps307", "NULL ERROR");
                strModel.AQuavilorApps308                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps308", "NULL ERROR");
                strModel.AQuavilorApps309                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps309", "NULL ERROR");
                strModel.AQuavilorApps310                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps310", "NULL ERROR");
                strModel.AQuavilorApps311                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps311", "NULL ERROR");
                strModel.AQuavilorApps312                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps312", "NULL ERROR");
                strModel.AQuavilorApps313                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps313", "NULL ERROR");
                strModel.AQuavilorApps314                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps314", "NULL ERROR");
                strModel.AQuavilorApps315                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps315", "NULL ERROR");
                strModel.AQuavilorApps316                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps316", "NULL ERROR");
                strModel.AQuavilorApps317                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps317", "NULL ERROR");
                strModel.AQuavilorApps318                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps318", "NULL ERROR");
                strModel.AQuavilorApps319                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps319", "NULL ERROR");
                strModel.AQuavilorApps320                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps320", "NULL ERROR");
                strModel.AQuavilorApps321                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps321", "NULL ERROR");
                strModel.AQuavilorApps322                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps322", "NULL ERROR");
                strModel.AQuavilorApps323                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps323", "NULL ERROR");
                // AQuavilorApps323 is followed directly by AQuavilorApps325, and AQuavilorApps328
                // by AQuavilorApps330. So 324 and 329 are not read.
                strModel.AQuavilorApps325                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps325", "NULL ERROR");
                strModel.AQuavilorApps326                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps326", "NULL ERROR");
                strModel.AQuavilorApps327                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps327", "NULL ERROR");
                strModel.AQuavilorApps328                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps328", "NULL ERROR");
                // From AQuavilorApps330 to the end of this block every number appears once, in
                // increasing order. A new number belongs after AQuavilorApps650, not in a gap
                // below.
                strModel.AQuavilorApps330                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps330", "NULL ERROR");
                strModel.AQuavilorApps331                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps331", "NULL ERROR");
                strModel.AQuavilorApps332                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps332", "NULL ERROR");
                strModel.AQuavilorApps333                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps333", "NULL ERROR");
                strModel.AQuavilorApps334                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps334", "NULL ERROR");
                strModel.AQuavilorApps335                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps335", "NULL ERROR");
                strModel.AQuavilorApps336                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps336", "NULL ERROR");
                strModel.AQuavilorApps337                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps337", "NULL ERROR");
                strModel.AQuavilorApps338                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps338", "NULL ERROR");
                strModel.AQuavilorApps339                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps339", "NULL ERROR");
                strModel.AQuavilorApps340                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps340", "NULL ERROR");
                strModel.AQuavilorApps341                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps341", "NULL ERROR");
                strModel.AQuavilorApps342                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps342", "NULL ERROR");
                strModel.AQuavilorApps343                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps343", "NULL ERROR");
                strModel.AQuavilorApps344                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps344", "NULL ERROR");
                strModel.AQuavilorApps345                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps345", "NULL ERROR");
                strModel.AQuavilorApps346                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps346", "NULL ERROR");
                strModel.AQuavilorApps347                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps347", "NULL ERROR");
                strModel.AQuavilorApps348                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps348", "NULL ERROR");
                strModel.AQuavilorApps349                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps349", "NULL ERROR");
                strModel.AQuavilorApps350                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps350", "NULL ERROR");
                strModel.AQuavilorApps351                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps351", "NULL ERROR");
                strModel.AQuavilorApps352                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps352", "NULL ERROR");
                strModel.AQuavilorApps353                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps353", "NULL ERROR");
                strModel.AQuavilorApps354                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps354", "NULL ERROR");
                strModel.AQuavilorApps355                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps355", "NULL ERROR");
                strModel.AQuavilorApps356                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps356", "NULL ERROR");
                strModel.AQuavilorApps357                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps357", "NULL ERROR");
                strModel.AQuavilorApps358                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps358", "NULL ERROR");
                strModel.AQuavilorApps359                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps359", "NULL ERROR");
                strModel.AQuavilorApps360                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps360", "NULL ERROR");
                strModel.AQuavilorApps361                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps361", "NULL ERROR");
                strModel.AQuavilorApps362                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps362", "NULL ERROR");
                strModel.AQuavilorApps363                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps363", "NULL ERROR");
                strModel.AQuavilorApps364                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps364", "NULL ERROR");
                strModel.AQuavilorApps365                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps365", "NULL ERROR");
                strModel.AQuavilorApps366                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps366", "NULL ERROR");
                strModel.AQuavilorApps367                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps367", "NULL ERROR");
                strModel.AQuavilorApps368                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps368", "NULL ERROR");
                strModel.AQuavilorApps369                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps369", "NULL ERROR");
                strModel.AQuavilorApps370                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps370", "NULL ERROR");
                strModel.AQuavilorApps371                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps371", "NULL ERROR");
                strModel.AQuavilorApps372                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps372", "NULL ERROR");
                strModel.AQuavilorApps373                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps373", "NULL ERROR");
                strModel.AQuavilorApps374                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps374", "NULL ERROR");
                strModel.AQuavilorApps375                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps375", "NULL ERROR");
                strModel.AQuavilorApps376                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps376", "NULL ERROR");
                strModel.AQuavilorApps377                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps377", "NULL ERROR");
                strModel.AQuavilorApps378                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps378", "NULL ERROR");
                strModel.AQuavilorApps379                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps379", "NULL ERROR");
                strModel.AQuavilorApps380                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps380", "NULL ERROR");
                strModel.AQuavilorApps381                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps381", "NULL ERROR");
                strModel.AQuavilorApps382                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps382", "NULL ERROR");
                strModel.AQuavilorApps383                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps383", "NULL ERROR");
                strModel.AQuavilorApps384                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps384", "NULL ERROR");
                strModel.AQuavilorApps385                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps385", "NULL ERROR");
                strModel.AQuavilorApps386                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps386", "NULL ERROR");
                strModel.AQuavilorApps387                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps387", "NULL ERROR");
                strModel.AQuavilorApps388                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps388", "NULL ERROR");
                strModel.AQuavilorApps389                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps389", "NULL ERROR");
                strModel.AQuavilorApps390                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps390", "NULL ERROR");
                strModel.AQuavilorApps391                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps391", "NULL ERROR");
                strModel.AQuavilorApps392                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps392", "NULL ERROR");
                strModel.AQuavilorApps393                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps393", "NULL ERROR");
                strModel.AQuavilorApps394                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps394", "NULL ERROR");
                strModel.AQuavilorApps395                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps395", "NULL ERROR");
                strModel.AQuavilorApps396                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps396", "NULL ERROR");
                strModel.AQuavilorApps397                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps397", "NULL ERROR");
                strModel.AQuavilorApps398                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps398", "NULL ERROR");
                strModel.AQuavilorApps399                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps399", "NULL ERROR");
                strModel.AQuavilorApps400                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps400", "NULL ERROR");
                strModel.AQuavilorApps401                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps401", "NULL ERROR");
                strModel.AQuavilorApps402                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps402", "NULL ERROR");
                strModel.AQuavilorApps403                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps403", "NULL ERROR");
                strModel.AQuavilorApps404                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps404", "NULL ERROR");
                strModel.AQuavilorApps405                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps405", "NULL ERROR");
                strModel.AQuavilorApps406                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps406", "NULL ERROR");
                strModel.AQuavilorApps407                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps407", "NULL ERROR");
                strModel.AQuavilorApps408                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps408", "NULL ERROR");
                strModel.AQuavilorApps409                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps409", "NULL ERROR");
                strModel.AQuavilorApps410                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps410", "NULL ERROR");
                strModel.AQuavilorApps411                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps411", "NULL ERROR");
                strModel.AQuavilorApps412                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps412", "NULL ERROR");
                strModel.AQuavilorApps413                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps413", "NULL ERROR");
                strModel.AQuavilorApps414                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps414", "NULL ERROR");
                strModel.AQuavilorApps415                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps415", "NULL ERROR");
                strModel.AQuavilorApps416                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps416", "NULL ERROR");
                strModel.AQuavilorApps417                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps417", "NULL ERROR");
                strModel.AQuavilorApps418                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps418", "NULL ERROR");
                strModel.AQuavilorApps419                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps419", "NULL ERROR");
                strModel.AQuavilorApps420                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps420", "NULL ERROR");
                strModel.AQuavilorApps421                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps421", "NULL ERROR");
                strModel.AQuavilorApps422                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps422", "NULL ERROR");
                strModel.AQuavilorApps423                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps423", "NULL ERROR");
                strModel.AQuavilorApps424                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps424", "NULL ERROR");
                strModel.AQuavilorApps425                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps425", "NULL ERROR");
                strModel.AQuavilorApps426                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps426", "NULL ERROR");
                strModel.AQuavilorApps427                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps427", "NULL ERROR");
                strModel.AQuavilorApps428                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps428", "NULL ERROR");
                strModel.AQuavilorApps429                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps429", "NULL ERROR");
                strModel.AQuavilorApps430                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps430", "NULL ERROR");
                strModel.AQuavilorApps431                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps431", "NULL ERROR");
                strModel.AQuavilorApps432                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps432", "NULL ERROR");
                strModel.AQuavilorApps433                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps433", "NULL ERROR");
                strModel.AQuavilorApps434                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps434", "NULL ERROR");
                strModel.AQuavilorApps435                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps435", "NULL ERROR");
                strModel.AQuavilorApps436                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps436", "NULL ERROR");
                strModel.AQuavilorApps437                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps437", "NULL ERROR");
                strModel.AQuavilorApps438                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps438", "NULL ERROR");
                strModel.AQuavilorApps439                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps439", "NULL ERROR");
                strModel.AQuavilorApps440                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps440", "NULL ERROR");
                strModel.AQuavilorApps441                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps441", "NULL ERROR");
                strModel.AQuavilorApps442                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps442", "NULL ERROR");
                strModel.AQuavilorApps443                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps443", "NULL ERROR");
                strModel.AQuavilorApps444                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps444", "NULL ERROR");
                strModel.AQuavilorApps445                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps445", "NULL ERROR");
                strModel.AQuavilorApps446                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps446", "NULL ERROR");
                strModel.AQuavilorApps447                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps447", "NULL ERROR");
                strModel.AQuavilorApps448                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps448", "NULL ERROR");
                strModel.AQuavilorApps449                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps449", "NULL ERROR");
                strModel.AQuavilorApps450                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps450", "NULL ERROR");
                strModel.AQuavilorApps451                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps451", "NULL ERROR");
                strModel.AQuavilorApps452                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps452", "NULL ERROR");
                strModel.AQuavilorApps453                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps453", "NULL ERROR");
                strModel.AQuavilorApps454                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps454", "NULL ERROR");
                strModel.AQuavilorApps455                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps455", "NULL ERROR");
                strModel.AQuavilorApps456                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps456", "NULL ERROR");
                strModel.AQuavilorApps457                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps457", "NULL ERROR");
                strModel.AQuavilorApps458                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps458", "NULL ERROR");
                strModel.AQuavilorApps459                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps459", "NULL ERROR");
                strModel.AQuavilorApps460                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps460", "NULL ERROR");
                strModel.AQuavilorApps461                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps461", "NULL ERROR");
                strModel.AQuavilorApps462                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps462", "NULL ERROR");
                strModel.AQuavilorApps463                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps463", "NULL ERROR");
                strModel.AQuavilorApps464                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps464", "NULL ERROR");
                strModel.AQuavilorApps465                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps465", "NULL ERROR");
                strModel.AQuavilorApps466                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps466", "NULL ERROR");
                strModel.AQuavilorApps467                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps467", "NULL ERROR");
                strModel.AQuavilorApps468                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps468", "NULL ERROR");
                strModel.AQuavilorApps469                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps469", "NULL ERROR");
                strModel.AQuavilorApps470                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps470", "NULL ERROR");
                strModel.AQuavilorApps471                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps471", "NULL ERROR");
                strModel.AQuavilorApps472                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps472", "NULL ERROR");
                strModel.AQuavilorApps473                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps473", "NULL ERROR");
                strModel.AQuavilorApps474                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps474", "NULL ERROR");
                strModel.AQuavilorApps475                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps475", "NULL ERROR");
                strModel.AQuavilorApps476                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps476", "NULL ERROR");
                strModel.AQuavilorApps477                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps477", "NULL ERROR");
                strModel.AQuavilorApps478                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps478", "NULL ERROR");
                strModel.AQuavilorApps479                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps479", "NULL ERROR");
                strModel.AQuavilorApps480                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps480", "NULL ERROR");
                strModel.AQuavilorApps481                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps481", "NULL ERROR");
                strModel.AQuavilorApps482                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps482", "NULL ERROR");
                strModel.AQuavilorApps483                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps483", "NULL ERROR");
                strModel.AQuavilorApps484                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps484", "NULL ERROR");
                strModel.AQuavilorApps485                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps485", "NULL ERROR");
                strModel.AQuavilorApps486                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps486", "NULL ERROR");
                strModel.AQuavilorApps487                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps487", "NULL ERROR");
                strModel.AQuavilorApps488                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps488", "NULL ERROR");
                strModel.AQuavilorApps489                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps489", "NULL ERROR");
                strModel.AQuavilorApps490                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps490", "NULL ERROR");
                strModel.AQuavilorApps491                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps491", "NULL ERROR");
                strModel.AQuavilorApps492                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps492", "NULL ERROR");
                strModel.AQuavilorApps493                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps493", "NULL ERROR");
                strModel.AQuavilorApps494                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps494", "NULL ERROR");
                strModel.AQuavilorApps495                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps495", "NULL ERROR");
                strModel.AQuavilorApps496                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps496", "NULL ERROR");
                strModel.AQuavilorApps497                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps497", "NULL ERROR");
                strModel.AQuavilorApps498                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps498", "NULL ERROR");
                strModel.AQuavilorApps499                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps499", "NULL ERROR");
                strModel.AQuavilorApps500                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps500", "NULL ERROR");
                strModel.AQuavilorApps501                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps501", "NULL ERROR");
                strModel.AQuavilorApps502                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps502", "NULL ERROR");
                strModel.AQuavilorApps503                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps503", "NULL ERROR");
                strModel.AQuavilorApps504                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps504", "NULL ERROR");
                strModel.AQuavilorApps505                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps505", "NULL ERROR");
                strModel.AQuavilorApps506                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps506", "NULL ERROR");
                strModel.AQuavilorApps507                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps507", "NULL ERROR");
                strModel.AQuavilorApps508                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps508", "NULL ERROR");
                strModel.AQuavilorApps509                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps509", "NULL ERROR");
                strModel.AQuavilorApps510                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps510", "NULL ERROR");
                strModel.AQuavilorApps511                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps511", "NULL ERROR");
                strModel.AQuavilorApps512                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps512", "NULL ERROR");
                strModel.AQuavilorApps513                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps513", "NULL ERROR");
                strModel.AQuavilorApps514                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps514", "NULL ERROR");
                strModel.AQuavilorApps515                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps515", "NULL ERROR");
                strModel.AQuavilorApps516                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps516", "NULL ERROR");
                strModel.AQuavilorApps517                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps517", "NULL ERROR");
                strModel.AQuavilorApps518                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps518", "NULL ERROR");
                strModel.AQuavilorApps519                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps519", "NULL ERROR");
                strModel.AQuavilorApps520                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps520", "NULL ERROR");
                strModel.AQuavilorApps521                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps521", "NULL ERROR");
                strModel.AQuavilorApps522                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps522", "NULL ERROR");
                strModel.AQuavilorApps523                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps523", "NULL ERROR");
                strModel.AQuavilorApps524                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps524", "NULL ERROR");
                strModel.AQuavilorApps525                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps525", "NULL ERROR");
                strModel.AQuavilorApps526                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps526", "NULL ERROR");
                strModel.AQuavilorApps527                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps527", "NULL ERROR");
                strModel.AQuavilorApps528                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps528", "NULL ERROR");
                strModel.AQuavilorApps529                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps529", "NULL ERROR");
                strModel.AQuavilorApps530                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps530", "NULL ERROR");
                strModel.AQuavilorApps531                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps531", "NULL ERROR");
                strModel.AQuavilorApps532                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps532", "NULL ERROR");
                strModel.AQuavilorApps533                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps533", "NULL ERROR");
                strModel.AQuavilorApps534                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps534", "NULL ERROR");
                strModel.AQuavilorApps535                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps535", "NULL ERROR");
                strModel.AQuavilorApps536                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps536", "NULL ERROR");
                strModel.AQuavilorApps537                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps537", "NULL ERROR");
                strModel.AQuavilorApps538                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps538", "NULL ERROR");
                strModel.AQuavilorApps539                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps539", "NULL ERROR");
                strModel.AQuavilorApps540                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps540", "NULL ERROR");
                strModel.AQuavilorApps541                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps541", "NULL ERROR");
                strModel.AQuavilorApps542                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps542", "NULL ERROR");
                strModel.AQuavilorApps543                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps543", "NULL ERROR");
                strModel.AQuavilorApps544                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps544", "NULL ERROR");
                strModel.AQuavilorApps545                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps545", "NULL ERROR");
                strModel.AQuavilorApps546                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps546", "NULL ERROR");
                strModel.AQuavilorApps547                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps547", "NULL ERROR");
                strModel.AQuavilorApps548                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps548", "NULL ERROR");
                strModel.AQuavilorApps549                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps549", "NULL ERROR");
                strModel.AQuavilorApps550                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps550", "NULL ERROR");
                strModel.AQuavilorApps551                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps551", "NULL ERROR");
                strModel.AQuavilorApps552                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps552", "NULL ERROR");
                strModel.AQuavilorApps553                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps553", "NULL ERROR");
                strModel.AQuavilorApps554                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps554", "NULL ERROR");
                strModel.AQuavilorApps555                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps555", "NULL ERROR");
                strModel.AQuavilorApps556                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps556", "NULL ERROR");
                strModel.AQuavilorApps557                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps557", "NULL ERROR");
                strModel.AQuavilorApps558                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps558", "NULL ERROR");
                strModel.AQuavilorApps559                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps559", "NULL ERROR");
                strModel.AQuavilorApps560                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps560", "NULL ERROR");
                strModel.AQuavilorApps561                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps561", "NULL ERROR");
                strModel.AQuavilorApps562                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps562", "NULL ERROR");
                strModel.AQuavilorApps563                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps563", "NULL ERROR");
                strModel.AQuavilorApps564                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps564", "NULL ERROR");
                strModel.AQuavilorApps565                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps565", "NULL ERROR");
                strModel.AQuavilorApps566                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps566", "NULL ERROR");
                strModel.AQuavilorApps567                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps567", "NULL ERROR");
                strModel.AQuavilorApps568                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps568", "NULL ERROR");
                strModel.AQuavilorApps569                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps569", "NULL ERROR");
                strModel.AQuavilorApps570                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps570", "NULL ERROR");
                strModel.AQuavilorApps571                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps571", "NULL ERROR");
                strModel.AQuavilorApps572                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps572", "NULL ERROR");
                strModel.AQuavilorApps573                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps573", "NULL ERROR");
                strModel.AQuavilorApps574                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps574", "NULL ERROR");
                strModel.AQuavilorApps575                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps575", "NULL ERROR");
                strModel.AQuavilorApps576                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps576", "NULL ERROR");
                strModel.AQuavilorApps577                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps577", "NULL ERROR");
                strModel.AQuavilorApps578                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps578", "NULL ERROR");
                strModel.AQuavilorApps579                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps579", "NULL ERROR");
                strModel.AQuavilorApps580                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps580", "NULL ERROR");
                strModel.AQuavilorApps581                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps581", "NULL ERROR");
                strModel.AQuavilorApps582                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps582", "NULL ERROR");
                strModel.AQuavilorApps583                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps583", "NULL ERROR");
                strModel.AQuavilorApps584                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps584", "NULL ERROR");
                strModel.AQuavilorApps585                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps585", "NULL ERROR");
                strModel.AQuavilorApps586                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps586", "NULL ERROR");
                strModel.AQuavilorApps587                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps587", "NULL ERROR");
                strModel.AQuavilorApps588                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps588", "NULL ERROR");
                strModel.AQuavilorApps589                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps589", "NULL ERROR");
                strModel.AQuavilorApps590                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps590", "NULL ERROR");
                strModel.AQuavilorApps591                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps591", "NULL ERROR");
                strModel.AQuavilorApps592                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps592", "NULL ERROR");
                strModel.AQuavilorApps593                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps593", "NULL ERROR");
                strModel.AQuavilorApps594                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps594", "NULL ERROR");
                strModel.AQuavilorApps595                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps595", "NULL ERROR");
                strModel.AQuavilorApps596                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps596", "NULL ERROR");
                strModel.AQuavilorApps597                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps597", "NULL ERROR");
                strModel.AQuavilorApps598                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps598", "NULL ERROR");
                strModel.AQuavilorApps599                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps599", "NULL ERROR");
                strModel.AQuavilorApps600                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps600", "NULL ERROR");
                strModel.AQuavilorApps601                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps601", "NULL ERROR");
                strModel.AQuavilorApps602                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps602", "NULL ERROR");
                strModel.AQuavilorApps603                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps603", "NULL ERROR");
                strModel.AQuavilorApps604                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps604", "NULL ERROR");
                strModel.AQuavilorApps605                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps605", "NULL ERROR");
                strModel.AQuavilorApps606                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps606", "NULL ERROR");
                strModel.AQuavilorApps607                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps607", "NULL ERROR");
                strModel.AQuavilorApps608                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps608", "NULL ERROR");
                strModel.AQuavilorApps609                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps609", "NULL ERROR");
                strModel.AQuavilorApps610                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps610", "NULL ERROR");
                strModel.AQuavilorApps611                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps611", "NULL ERROR");
                strModel.AQuavilorApps612                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps612", "NULL ERROR");
                strModel.AQuavilorApps613                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps613", "NULL ERROR");
                strModel.AQuavilorApps614                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps614", "NULL ERROR");
                strModel.AQuavilorApps615                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps615", "NULL ERROR");
                strModel.AQuavilorApps616                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps616", "NULL ERROR");
                strModel.AQuavilorApps617                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps617", "NULL ERROR");
                strModel.AQuavilorApps618                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps618", "NULL ERROR");
                strModel.AQuavilorApps619                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps619", "NULL ERROR");
                strModel.AQuavilorApps620                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps620", "NULL ERROR");
                strModel.AQuavilorApps621                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps621", "NULL ERROR");
                strModel.AQuavilorApps622                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps622", "NULL ERROR");
                strModel.AQuavilorApps623                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps623", "NULL ERROR");
                strModel.AQuavilorApps624                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps624", "NULL ERROR");
                strModel.AQuavilorApps625                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps625", "NULL ERROR");
                strModel.AQuavilorApps626                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps626", "NULL ERROR");
                strModel.AQuavilorApps627                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps627", "NULL ERROR");
                strModel.AQuavilorApps628                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps628", "NULL ERROR");
                strModel.AQuavilorApps629                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps629", "NULL ERROR");
                strModel.AQuavilorApps630                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps630", "NULL ERROR");
                strModel.AQuavilorApps631                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps631", "NULL ERROR");
                strModel.AQuavilorApps632                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps632", "NULL ERROR");
                strModel.AQuavilorApps633                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps633", "NULL ERROR");
                strModel.AQuavilorApps634                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps634", "NULL ERROR");
                strModel.AQuavilorApps635                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps635", "NULL ERROR");
                strModel.AQuavilorApps636                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps636", "NULL ERROR");
                strModel.AQuavilorApps637                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps637", "NULL ERROR");
                strModel.AQuavilorApps638                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps638", "NULL ERROR");
                strModel.AQuavilorApps639                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps639", "NULL ERROR");
                strModel.AQuavilorApps640                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps640", "NULL ERROR");
                strModel.AQuavilorApps641                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps641", "NULL ERROR");
                strModel.AQuavilorApps642                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps642", "NULL ERROR");
                strModel.AQuavilorApps643                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps643", "NULL ERROR");
                strModel.AQuavilorApps644                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps644", "NULL ERROR");
                // AQuavilorApps645 is the last "NULL ERROR" entry before the three entries whose
                // third argument is display text.
                strModel.AQuavilorApps645                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps645", "NULL ERROR");
                // From here to AQuavilorApps648, the fallback is real display text instead of the
                // "NULL ERROR" marker. A missing element in these three entries shows readable
                // wording to the user. The fallback text is fixed and does not follow the current
                // locale: this entry and the next use Korean text, and AQuavilorApps648 uses
                // English.
                strModel.AQuavilorApps646                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps646", "회원가입하기");
                // Like the entry above, this third argument is a literal in the source, so
                // changing that wording means editing this line. Only the element's own text can
                // come from the XML.
                strModel.AQuavilorApps647                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps647", "회원가입은 누리어카운트 홈페이지에서 하실 수 있습니다. 홈페이지에서 회원가입 후 다시 로그인 해주세요.");
                // English fallback. It is used only when the "AQuavilorApps648" element is
                // missing.
                strModel.AQuavilorApps648                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps648", "Gift Card");
                // AQuavilorApps649 and AQuavilorApps650 pass "NULL ERROR" again. AQuavilorApps646
                // through AQuavilorApps648 are the only entries in the block that pass anything
                // else.
                strModel.AQuavilorApps649                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps649", "NULL ERROR");
                // Final lookup of the block. New keys go after this line and before the closing
                // brace, so they are read only when the "stringResource" element exists and before
                // the loaded flag is set.
                strModel.AQuavilorApps650                        = AStoreXmlUtil.GetElementValue(strRoot, "AQuavilorApps650", "NULL ERROR");
            }

            // Set outside the null check, so it becomes true even when no "stringResource" element
            // was found and nothing was assigned. It then means the method ran to the end, not
            // that strings were found. An exception from any earlier call leaves it unchanged.
            CommonResource.IsLoadedStringResource = true;

            // Returns strModel, the same value that was read from CommonResource.StringResource at
            // the start, whether filled or left as it came.
            return strModel;
        }

    }
}
