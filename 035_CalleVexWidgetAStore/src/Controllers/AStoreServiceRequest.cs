/*
 * Names the server requests the store can make, grouped by blank lines: setup data, main and
 * category lists, product detail, search, then account, purchase, sign-up, device, wishlist,
 * comment and install calls.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreServiceRequest
    {
        /// <summary>
        /// ERROR takes value 0, so an unset request field reads ERROR.
        /// </summary>
        ERROR,
        localDonwloadData,

        /// <summary>
        /// Several members share one line yet still count up by one each.
        /// </summary>
        countryList, storeCommon, storeCommonEx, stringResources, disclaimer, termsNCondition,

        searchDeviceStyle, footerNationality,

        categoryList,
        mainTopProduct, mainBanner, mainNewProduct, mainFeatured,

        categoryProductList,
        subCategoryProductList,
        categoryProductTop5List,
        subCategoryProductTop5List,

        mainNewProductSeeAll,
        mainFeaturedSeeAll,

        productDetail, alsoBoughtProduct, alsoBoughtProductPage, description, screenShot, productCommentList, productEvent,

        searchQueryCompletion, 
        searchResultIndexList, searchResultCategoryList,

        //이하~ DownLoad 

        downLoad,

        findEmailList, issuePassword,
        memberProfile, purchaseHistoryList, purchaseHistoryDetail, receiptInfo, reportAnIssue, wishList, wishListControl, myCouponList, eligibleCouponList, myQnaList, myQnaView,

        purchasePayment, purchaseComplete, checkCashBalance, purchaseCyberCashComplete, registerPPC, purchasePPCComplete, checkPrePaidCard,
        
        signUp, signUpSfc, existID, updateProfile, changePassword, login, logOut, ospSignUp,

        myPhoneList, insertDevice, deleteDevice,

        addWishItem, deleteWishItem,

        resetEasyBuySetting,

        createProductComment, updateProductComment, deleteProductComment,

        ratingRegister,

        createCoupon,

        createIssue,

        myQnaDelete,

        receiptEmailSend,

        purchaseYn,

        /// <summary>
        /// install is the last distinct value; serviceNationList below reuses countryList's value,
        /// so Enum.ToString on it may return either name, and a switch cannot hold case labels for
        /// both.
        /// </summary>
        install,
        // The list of countries the store serves.
        serviceNationList = countryList
    }
}
