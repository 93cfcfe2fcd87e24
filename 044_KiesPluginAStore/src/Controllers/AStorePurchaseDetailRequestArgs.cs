/*
 * Arguments for one purchase's detail. The order and product ids are appended first, then the
 * shop-info base adds shopId when the id given here is neither null nor empty. Example: ("O1",
 * "P1", "S1") on args "a" gives "a&orderId=O1&productId=P1&shopId=S1"; with an empty shop id the
 * shopId pair is dropped.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public sealed class AStorePurchaseDetailRequestArgs : AStoreShopInfoRequestArgs
    {
        #region Private Field
        private string _orderId;
        private string _productId;
        #endregion

        #region Property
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

        #endregion

        public AStorePurchaseDetailRequestArgs(string orderId, string productId, string shopId)
        {
            _orderId = orderId;
            _productId = productId;
            ShopId = shopId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string requestUri = string.Format("{0}&{1}={2}&{3}={4}",
                args,
                "orderId",
                _orderId,
                "productId",
                _productId);

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
