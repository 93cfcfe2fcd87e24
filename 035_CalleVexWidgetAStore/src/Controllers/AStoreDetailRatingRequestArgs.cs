/*
 * Holds a product id and a rating, both as strings. The override appends productId and then rating
 * to the incoming text before the base class processes it. The rating is not checked or converted
 * here.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreDetailRatingRequestArgs : AStoreRequestArgs
    {
        public readonly string ProductId;
        public readonly string Rating;
        public AStoreDetailRatingRequestArgs(string productId, string rating)
        {
            this.ProductId = productId;
            this.Rating = rating;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var paraString = string.Format("{0}&{1}={2}&{3}={4}", args, "productId", ProductId, "rating", Rating);
            return base.GenerateArgumentStrings(paraString);
        }
    }
}
