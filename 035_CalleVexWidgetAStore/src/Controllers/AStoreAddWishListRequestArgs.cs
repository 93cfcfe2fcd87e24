/*
 * Holds the product and category ids for a wish-list add request and renders them as query pairs
 * through the GenerateArgumentStrings chain it inherits.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreAddWishListRequestArgs : AStoreRequestArgs
    {
        private string _productId;
        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        private string _categoryId;
        public string CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        public AStoreAddWishListRequestArgs(string productId, string categoryId)
        {
            _productId = productId;
            _categoryId = categoryId;
        }

        protected override string GenerateArgumentStrings(string args)
        {

            // With productId "P1" and categoryId "C2", GetArgumentStrings passes empty args, this
            // builds "&productId=P1&categoryId=C2", and the base turns it into
            // "?productId=P1&categoryId=C2".
            string resultString = string.Format("{0}&{1}={2}&{3}={4}",
                                        args,
                                        "productId", _productId,
                                        "categoryId", _categoryId);
            return base.GenerateArgumentStrings(resultString);
        }
    }
}
