/*
 * Holds the order and product ids for a purchase detail request. The shop id pair is added by the
 * inherited shop base class.
 */
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStorePurchaseDetailRequestArgs : AStoreShopInfoRequestArgs
    {
        private string _orderId;
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        private string _productId;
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
            // With orderId "O", productId "P" and shopId "S", the query is
            // "?orderId=O&productId=P&shopId=S". When shopId is empty, the shop base class leaves
            // that pair out.
            string resultString = string.Format("{0}&{1}={2}&{3}={4}", args, "orderId", _orderId, "productId", _productId);
           

            return base.GenerateArgumentStrings(resultString);
        }
    }
}
