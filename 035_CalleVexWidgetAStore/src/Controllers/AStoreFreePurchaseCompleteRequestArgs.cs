/*
 * Purchase-complete arguments for a free item. They take only the base values, and the override
 * adds nothing because formatting args with "{0}" returns the same text. The query therefore holds
 * only what the purchase-complete base adds.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreFreePurchaseCompleteRequestArgs : AStorePurchaseCompleteRequestArgs
    {
        public AStoreFreePurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string key, string galsaren, string mnc, string csc)
            : base(productId, categoryId, freeTrialDownYn, key, galsaren, mnc, csc)
        {

        }

        protected override string GenerateArgumentStrings(string args)
        {
            var freeArgs = string.Format("{0}", args);
            return base.GenerateArgumentStrings(freeArgs);
        }
    }
}
