/*
 * Page identifiers for navigation; NONE is 0, so an unset field reads NONE.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum PageName
    {
        NONE,
        StoreMain,

        MainNewProductSeeAll,
        MainHotProductSeeAll,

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

        DirectProductDetail,

        /// <summary>
        /// HOME, BACK and FORWARD come after the pages, valued 18, 19 and 20.
        /// </summary>
        HOME, BACK, FORWARD
    }
}
