/*
 * Identifies a product for a detail request by product and category, each with an id and a name.
 * Only the two ids go into the query, as productId then categoryId. They are read through the
 * settable properties, so later changes are picked up, while the names stay on the object. The
 * result goes on to the device-info base.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreProductDetailRequestArgs : AStoreDeviceInfoRequstArgs
    {
        private string _productId;
        private string _productName;
        private string _categoryId;
        private string _categoryName;

        public string ProductId {get { return _productId; } set { _productId = value; }}
        public string ProductName {get { return _productName; } set { _productName = value; }}
        public string CategoryId {get { return _categoryId; } set { _categoryId = value; }}
        public string CategoryName {get { return _categoryName; } set { _categoryName = value; }}

        public AStoreProductDetailRequestArgs(string productId, string productName, string categoryId, string categoryName)
        {
            _productId = productId;
            _productName = productName;
            _categoryId = categoryId;
            _categoryName = categoryName;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var productIdArgs = string.Format("{0}&{1}={2}&{3}={4}", args, "productId", ProductId, "categoryId", CategoryId);
            return base.GenerateArgumentStrings(productIdArgs);
        }
    }
}
