/*
 * Names one purchase by order id and product id, with the shop id stored on the
 * AStoreShopInfoRequestArgs base through its ShopId property.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public sealed class AStorePurchaseDetailRequestArgs : AStoreShopInfoRequestArgs
    {
        string _orderId;
        string _productId;

        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        public AStorePurchaseDetailRequestArgs(string orderId, string productId, string shopId)
        {
            _orderId = orderId;
            _productId = productId;
            ShopId = shopId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Only orderId and productId are added here; the shop id is left to the base class,
            // which receives the extended string next.
            string append = string.Format("{0}&{1}={2}&{3}={4}", args, "orderId", _orderId, "productId", _productId);
            return base.GenerateArgumentStrings(append);
        }
    }
}
