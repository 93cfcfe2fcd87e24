/*
 * Three named start-up modes, valued 0 to 2 in declared order.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreBootingType
    {
        MarketingWebStoreMain,
        MarketingWebProductDetail,
        MarketingWebAutoSignUp
    }
}
