/*
 * Builds the product rating arguments. productId and rating are appended to the caller's prefix
 * unescaped, in that order, and the result is passed to the base.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDetailRatingRequestArgs : AStoreRequestArgs
	{
        public readonly string ProductId;
        public readonly string Rating;

        public AStoreDetailRatingRequestArgs(string productId, string rating)
        {
            ProductId = productId;
            Rating = rating;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: prefix "p=1", product "42" and rating "5" give "p=1&productId=42&rating=5".
            var arg = string.Format(
                    "{0}&{1}={2}&{3}={4}",
                    args,
                    "productId", ProductId,
                    "rating", Rating);

            return base.GenerateArgumentStrings(arg);
        }
	}
}
