/*
 * Carries a product id for a purchase request. The override appends one productId pair to the
 * incoming text and passes it to the device-info base; ProductId can still be changed until the
 * string is built.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStorePurchaseRequestArgs : AStoreDeviceInfoRequstArgs
    {
        private string _productId;

        public string ProductId { get { return _productId; } set { _productId = value; } }

        public AStorePurchaseRequestArgs(string productId)
        {
            this._productId = productId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var buyEmaillArgs = string.Format("{0}&{1}={2}", args, "productId", this._productId);
            return base.GenerateArgumentStrings(buyEmaillArgs);
        }
    }
}
