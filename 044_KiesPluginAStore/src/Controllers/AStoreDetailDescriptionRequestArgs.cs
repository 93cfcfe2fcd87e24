/*
 * Carries a product id for a description request and appends it as productId before
 * AStoreRequestArgs builds the rest of the arguments.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDetailDescriptionRequestArgs : AStoreRequestArgs
    {
        public readonly string ProductId;
        public AStoreDetailDescriptionRequestArgs(string productId)
        {
            this.ProductId = productId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: args "x" with ProductId "7" gives "x&productId=7".
            var categoryIdArgs = string.Format("{0}&{1}={2}", args, "productId", ProductId);
            return base.GenerateArgumentStrings(categoryIdArgs);
        }
    }
}
