/*
 * Names the jobs the store manager can run, grouped by blank lines into disclaimer, setup,
 * sign-in, purchase, install, downloads list, wishlist, profile, comment and product-detail jobs,
 * numbered from 0 in declared order.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreManagerJob
    {
        NeedCheckDisclaimer,
        CheckDisclaimer,

        /// <summary>
        /// Values are positional, so inserting a member renumbers every member after it.
        /// </summary>
        WidgetInit,
        StoreInit,
        LoadModel,
        ReloadModel,

        SignIn,
        SignOut,
        SignUpSuccess,

        PurchaseApp,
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
        ProductCommentList,
        ProductEvent,

        /// <summary>
        /// The trailing comma after the last member is allowed and adds no member.
        /// </summary>
        EligibleCouponList,
    }
}
