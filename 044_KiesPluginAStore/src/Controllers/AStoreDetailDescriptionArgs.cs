/*
 * Builds the arguments for the product description tab from a Product model, sending only its
 * ProductID under the key productId.
 */
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// 설명탭
    /// </summary>
    public class AStoreDetailDescriptionArgs : AStoreRequestArgs
    {
        public readonly Models.Product Product;

        public AStoreDetailDescriptionArgs(Models.Product product)
        {
            Product = product;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Product is dereferenced here, so it must be non-null by the time the arguments are
            // generated, not only when the object is constructed.
            var arg = string.Format(
                    "{0}&{1}={2}",
                    args,
                    "productId", Product.ProductID);

            return base.GenerateArgumentStrings(arg);
        }
    }
}
