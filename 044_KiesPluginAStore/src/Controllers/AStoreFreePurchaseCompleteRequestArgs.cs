/*
 * Request arguments for completing a free purchase, built entirely on
 * AStorePurchaseCompleteRequestArgs. Both constructors hand every value, and in one case a rental
 * term, straight to the matching base constructor.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreFreePurchaseCompleteRequestArgs : AStorePurchaseCompleteRequestArgs
    {
        public AStoreFreePurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string key,string galsaren,string mnc,string csc) : base (productId,categoryId,freeTrialDownYn,key,galsaren,mnc,csc)
        {
        }
        public AStoreFreePurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string key, string galsaren, string mnc, string csc,string rentalTerm)
            : base(productId, categoryId, freeTrialDownYn, key, galsaren, mnc, csc, rentalTerm)
        {
        }


        protected override string GenerateArgumentStrings(string args)
        {
            // Adds no parameters of its own. Formatting with "{0}" returns args unchanged, except
            // that a null args becomes an empty string before it reaches the base.
            string requestUri = string.Format("{0}",args);

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
