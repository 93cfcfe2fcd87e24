/*
 * Enumerations shared across the store plugin, grouped by region: jobs the store manager runs,
 * named requests to the store service, device connection states, platform and version comparison
 * results, popup, message-box and page identifiers, and result codes for the install, download and
 * sign-in flows. None of the members set explicit values except two aliases, so each member's
 * number is its zero-based position in declaration order. Inserting or reordering members
 * therefore renumbers every later member, which matters to any code that stores, casts or compares
 * the integer values. An empty partial interface is also declared here so other declarations can
 * extend it.
 */
namespace Kies.Plugin.AStore.Controllers
{

#region About Manager
/// <summary>
/// Actions the store manager can be asked to carry out, from the disclaimer check and plugin and
/// store start-up through sign-in, purchase, install, wish list, profile and comment handling.
/// NeedCheckDisclaimer is 0, so default(AStoreManagerJob) is NeedCheckDisclaimer.
/// </summary>
public enum AStoreManagerJob
{
    NeedCheckDisclaimer,
    CheckDisclaimer,
    PluginInit,
    StoreInit,
    StoreChange,
    LoadModel,
    ReloadModel,
    SignIn,
    SignOut,
    SignUpSuccess,
    PurchaseApp,
    PurchaseAppFromSignIn,
    ReDownloadApp,
    PurchaseCompleteApp,
    PurchaseCancel,
    WebDownloadWM,
    OneClickInstallWM,
    InstallApp,
    DeleteApp,
    SortMyDownApp,
    FilterMyDownApp,
    SearchMyDownApp,
    PropertyMyDownApp,
    PhoneSelected,
    SearchDeviceStyle,
    LoadWishListPanel,
    AddWishList,
    DeleteWishList,
    MemberProfile,
    UpdateProfile,
    ChangePassword,
    NavigateProfileModify,
    ReceiptInfo,
    SendEMail,
    DeleteQna,
    CreateIssue,
    DeleteEasyBuySetting,
    SubmitComment,
    ModifyComment,
    DeleteComment,
    SubmitMyRate,
    ProductDesc,
    ProductScreenShot,
    ProductScreenMovie,
    ProductCommentList,
    ProductEvent,
    EligibleCouponList,
    SendRecommendEmail,
    SellerProductList,
    ContinueAvailPlatform,
    AppsForMe,
    ChangeTempPassword,
    SellerMoreInformation
}
/// <summary>
/// Identifies a call to the store service. ERROR is declared first, so it is value 0 and also the
/// default of an unset field, which keeps a request that was never assigned apart from every real
/// one.
/// </summary>
public enum AStoreServiceRequest
{
    ERROR,
    localDonwloadData,
    countryList,
    storeCommonEx2,
    stringResources,
    disclaimer,
    termsNCondition,
    searchDeviceStyle,
    footerNationality,
    categoryList,
    topProductList,
    mainBanner,
    mainNewProduct,
    mainFeatured,
    categoryProductList,
    subCategoryProductList,
    categoryProductTop5List,
    subCategoryProductTop5List,
    mainNewProductSeeAll,
    mainFeaturedSeeAll,
    productListBySeller,
    productDetail,
    alsoBoughtProduct,
    alsoBoughtProductPage,
    description,
    screenShot,
    screenMovie,
    productCommentList,
    productEvent,
    searchQueryCompletion,
    searchResultIndexList,
    searchResultCategoryList,
    downLoad,
    findEmailList,
    issuePassword,
    memberProfile,
    purchaseHistoryList,
    purchaseHistoryDetail,
    receiptInfo,
    reportAnIssue,
    wishList,
    wishListControl,
    myCouponList,
    eligibleCouponList,
    myQnaList,
    myQnaView,
    purchasePayment,
    purchaseComplete,
    checkCashBalance,
    purchaseCyberCashComplete,
    registerPPC,
    purchasePPCComplete,
    checkPrePaidCard,
    recommendEmail,
    apiInfo,
    bannerList,
    signUp,
    signUpSfc,
    existID,
    updateProfile,
    changePassword,
    login,
    logOut,
    ospSignUp,
    myPhoneList,
    insertDevice,
    deleteDevice,
    addWishItem,
    deleteWishItem,
    resetEasyBuySetting,
    createProductComment,
    updateProductComment,
    deleteProductComment,
    ratingRegister,
    createCoupon,
    createIssue,
    myQnaDelete,
    receiptEmailSend,
    purchaseYn,
    install,
    rightIssueRequest,
    rightDownload,
    normalAppRIRequest,
    nameAuthSetting,
    checkMicroAuthCode,
    countryListEx,
    disableRecommend,
    emailValidation,
    enableRecommend,
    installEx,
    mainProductList,
    notification,
    purchaseCompleteEx,
    purchaseMicroComplete,
    relatedApps,
    searchResultIndexListEx,
    sellerDetail,
    sellerInfoDetail,
    storeInitDataEx
}
/// <summary>
/// Connection state of a device, carried by AStoreDeviceEventArgs.DeviceStatus. Connected is value
/// 0, so a field that was never assigned reads as Connected.
/// </summary>
public enum AStoreDeviceIs
{
    Connected,
    Disconnected,
    NotSupported,
    InvalidConnection,
    AirPlaneMode,
    DummyConnected,
    DummyDisconnected,
    DoubleConnected,
    WirelessConnected
}
/// <summary>
/// Result of comparing two platform versions, named from the left operand's side. Higher is an
/// alias of LeftUpper and shares its value 0, so a switch cannot have separate case labels for the
/// two names, and ToString on 0 may return either name.
/// </summary>
public enum AStorePlatformVersionComparision
{
    LeftUpper,
    Equal,
    RightUpper,
    Error,
    Higher = LeftUpper
}

#endregion
#region About AStore Info
/// <summary>
/// Device operating-system family. Unknown is 0, which keeps the default distinct from any real
/// platform.
/// </summary>
public enum AStorePlatformType
{
    Unknown,
    Windows_Mobile,
    Symbian,
    Bada,
    SLP,
    Android
}
#endregion
#region AstoreLayerPopup
/// <summary>
/// Placement or style of a layer popup.
/// </summary>
public enum LayerPopupType
{
    Normal,
    Top,
    Cover,
    Middle
}
/// <summary>
/// Names of the message-box style layer popups.
/// </summary>
public enum MessageBoxPopupName
{
    Error_Network,
    Error_Msg,
    Alert_AvailableDevice,
    Alert_ConnectYourPhone,
    Alert_AlreadyBought,
    InvalidatedPlatformVer
}
/// <summary>
/// Identifies each layer popup the store can open; MessageBox is 0 and is the default.
/// </summary>
public enum LayerPopupName
{
    MessageBox,
    EmailMessageBox,
    EmailRecommended,
    SellerMoreProduct,
    SourceCodeCopy,
    TermsNConditions,
    PropertiesWindow,
    ViewEligibleItems,
    ServiceAvailability,
    SelectDefaultPhone,
    AvailablePlatform,
    PlatformConfirm,
    SupportPhoneCorfirm,
    Receipt,
    ReportAnIssue,
    CurrentStore,
    Authentication,
    SignIn,
    AboutAndroidPhone,
    AboutAppsForMe,
    AboutBulkDownload,
    AboutTnP,
    AndroidVersionInput,
    AppsForMe,
    EmailReSend,
    Notification,
    Promotion,
    PurchasePayment,
    QrCodeGenerator,
    SellerInformation
}
#endregion
#region AstosreMessageBox
/// <summary>
/// Kinds of message box the store can show: errors, confirmations, notices and already-bought cases
/// split by purchase type.
/// </summary>
public enum AStoreMessageBoxNormal
{
    NormalError,
    NetworkError,
    NetworkErrorWithCode,
    DisconnectError,
    ExceedMaxAppCountError,
    InstallingOtherAppError,
    InsufficientMemoryError,
    LicenseFileError,
    UserCancelError,
    UnsablePackageError,
    InstallError,
    DownloadExpiredError,
    AirPlaneModeError,
    ErrorMessage,
    InfoMessage,
    DeviceNotConnected,
    NotServiceStore,
    ConflictVersion,
    DeleteMyDownApp,
    DeleteMyDownMultipleApp,
    KillProcess,
    PasswordChanged,
    IncompatibleApp,
    NotSupportedApp,
    NotSupportedDevice,
    NotSupportedAndroid,
    InvalidConnection,
    InvalidNameField,
    InvalidPassword,
    AllFieldsRequired,
    ConfirmModifyProfile,
    ReceiptEmailSend,
    RegisterSuccess,
    AlreadyInWishlist,
    ConfirmSubmitComment,
    ConfirmDeleteComment,
    ConfirmModifyComment,
    SpecialCharComment,
    ProhibitComment,
    NotSupportedProduct,
    WaitingService,
    SessionDisconnect,
    CreditCardCannotUsed,
    AlreadyBought,
    OverMaxJobCount,
    InsufficientDiskSpace,
    ReceiptPrintError,
    ConfirmDeleteEasyBuy,
    ConfirmSourceCodeCopy,
    AlreadyMyDownloads,
    InvalidatedPlatformVer,
    WinMobileMultiInstall,
    LimitedAge,
    AlreadyBoughtMyDownloads,
    AlreadyBoughtMyDownloadsRnP,
    AlreadyBoughtMyDownloadsTnP,
    AlreadyBoughtPurchaseHistory,
    AlreadyBoughtPurchaseHistoryRnP,
    AlreadyBoughtPurchaseHistoryTnP,
    AlreadyExpiredRnP,
    AlreadyExpiredTnP,
    CannotPurchaseAvailableTimes,
    CannotPurchaseProduct,
    ConfirmAgeVerification,
    DrmErrorWithRefund,
    ExceedNDevices,
    MoveToWishList,
    NormalValidationSelectOnePeriod,
    NotSupportedDeviceSys,
    PSMSOnlyProduct,
    PasswordChangedAndLogin,
    ProcessAliveError,
    PurchaseAppllOutOfIMEI,
    PurchaseInFreeStore,
    StoreSettingFailed,
    StoreUmamDownloadDeleteMessagePopup,
    StoreUmamDownloadsDeleteMessagePopup,
    UnAppliedDRM,
    YesNoQuestion
}
#endregion
#region AStore Page
/// <summary>
/// Store pages that can be navigated to. NONE is not the first member, so default(PageName) is Main
/// (0), not NONE (27).
/// </summary>
public enum PageName
{
    Main,
    MainNewProductSeeAll,
    MainHotProductSeeAll,
    MainTopProductSeeAll,
    SearchResultList,
    WishListSeeAll,
    PurchaseHistoryList,
    MyVoucherList,
    MyQnaList,
    MyProfile,
    CategoryProductList,
    SubCategoryProductList,
    PurchaseHistoryDetail,
    ProfileModify,
    MyQnaDetail,
    AskTheSeller,
    ProductDetail,
    AgainProductDetail,
    DirectProductDetail,
    SignUp,
    SignUpAdditional,
    SignUpSuccess,
    ChangeTemporaryPassword,
    FindAccount,
    BannerProductList,
    MainAppsForMeSeeAll,
    MainCoolZoneSeeAll,
    NONE,
    SellerMore
}
/// <summary>
/// Popups other than layer popups, such as the disclaimer, phone selection, payment and progress
/// dialogs.
/// </summary>
public enum PopupName
{
    Disclaimer,
    CurrentStore,
    SelectPhone,
    SignInODCMember,
    CardSetting,
    NoRegisteredPhone,
    PurchaseNPayment,
    MyDownProperties,
    MyDownDeleteApps,
    ProgressPopup,
    ProgressPopupForWebDownload,
    EligibleItems,
    Receipt,
    DeviceSelection,
    CheckingAccount,
    PrePaidCardSetting,
    CreditCardSetting,
    NameCheck
}
#endregion
#region CommonEngine
/// <summary>
/// Coarse server result. Not_Found_404 has the numeric value 1, not 404, so casting an HTTP status
/// code to this type does not give the matching member.
/// </summary>
public enum ServerErrorCodeType
{
    OK,
    Not_Found_404,
    Unknown
}
/// <summary>
/// Time units ordered from largest to smallest: Year is 0 and Sec is 4.
/// </summary>
public enum ExpirationType
{
    Year,
    Month,
    Day,
    Min,
    Sec
}
/// <summary>
/// Sort orders for the eligible-items list. Bestselling is 0 and is the default.
/// </summary>
public enum AStoreViewEligibleSort
{
    Bestselling,
    Alphabetical,
    /// <summary>
    /// Price
    /// </summary>
    Price,
    /// <summary>
    /// Upload Date.
    /// </summary>
    MostRecent,
    Rating
}

#endregion
#region InitializeEngine
/// <summary>
/// What to do once sign-in succeeds. None (0) means nothing follows, and it is also the value of an
/// unset field.
/// </summary>
public enum AStoreSignInNextJobType
{
    None,
    Purchase,
    PurchaseNameVerification,
    PurchaseHistory,
    CardSetting,
    AddWishList,
    PrePaidCardSetting,
    RecommendEmail,
    AppsForMe,
    GoToProfileModify,
    GoToWishList,
    MyDownloads,
    ProductDetail
}
/// <summary>
/// Full-frame screens shown in place of the store, such as store selection, update, error and
/// service-stop screens.
/// </summary>
public enum FlashFrameName
{
    SelectCountryStore,
    PluginUpdate,
    PreparingService,
    ErrorCase,
    EmergencyServerStop,
    CheckUpdate,
    Parking
}

#endregion
#region InstallEngine
/// <summary>
/// Install outcome carried by the install and sideloading event args. None (0) means no error, so
/// an unset value reads as success.
/// </summary>
public enum AStoreInstallError
{
    None,
    Fail,
    Disconnect,
    ExceedMaxAppCount,
    InstallingOtherApp,
    LackMemory,
    LicenseFileError,
    RecvPhoneCall,
    UnusableAppPackage,
    DeviceNotConnected,
    EmptyQueue,
    RightsIssueError,
    UserCanceled,
    DrmNetworkError,
    DrmErrorWithRefund,
    HackingError
}
/// <summary>
/// Application package kinds. The trailing comments number the first five; counting continues, so
/// AdobeAir_App is 5 and Web_App is 8.
/// </summary>
public enum AStoreApplType
{
    Native_App,         // 0
    Native_Widget,      // 1
    Java_App,           // 2
    Agent_App,          // 3
    Theme_App,          // 4,
    AdobeAir_App,
    Content_App,
    Flash_App,
    Web_App,
    // A bada (OSP) application, a native application of that platform.
    BadaOsp = Native_App
}
#endregion
#region MyDownloadsEngine
/// <summary>
/// The two top-level tabs: the store itself and the user's downloads.
/// </summary>
public enum TabTypes
{
    ApplicationStore,
    MyDownloads
}
public partial interface IDownloadStatusItem
{
}
/// <summary>
/// How the store was started from a marketing web page: store main page, product detail or
/// automatic sign-up.
/// </summary>
public enum AStoreBootingType
{
    MarketingWebStoreMain,
    MarketingWebProductDetail,
    MarketingWebAutoSignUp
}
#endregion
}
