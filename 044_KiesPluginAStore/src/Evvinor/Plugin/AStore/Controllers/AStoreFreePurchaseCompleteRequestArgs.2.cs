/*
 * Passes all seven purchase-complete values unchanged to the base class and adds nothing of its
 * own.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreFreePurchaseCompleteRequestArgs : AStorePurchaseCompleteRequestArgs
    {
        public AStoreFreePurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string key, string galsaren, string mnc, string csc)
            : base(productId, categoryId, freeTrialDownYn, key, galsaren, mnc, csc)
        {            
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Formatting with only "{0}" yields args itself, so the query equals the one the base
            // class builds.
            string append = string.Format("{0}", args);
            return base.GenerateArgumentStrings(append);
        }
    }
}
