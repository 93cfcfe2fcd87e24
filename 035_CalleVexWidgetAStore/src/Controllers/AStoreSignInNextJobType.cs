/*
 * Five follow-up actions after sign-in; Purchase is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreSignInNextJobType
    {
        Purchase,
        PurchaseHistory,
        CardSetting,
        AddWishList,

        PrePaidCardSetting
    }
}
