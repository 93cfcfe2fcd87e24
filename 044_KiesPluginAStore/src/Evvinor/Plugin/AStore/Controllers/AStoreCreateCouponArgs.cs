/*
 * Arguments for creating a coupon from a voucher number and a product id. Both are set only in the
 * constructor, since no property exposes them. Args "a" with ("V1", "P1") gives
 * "a&voucherNum=V1&productId=P1".
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public sealed class AStoreCreateCouponArgs : AStoreRequestArgs
    {
        #region Private Field
        private string _voucherNum;
        private string _productId;
        #endregion

        public AStoreCreateCouponArgs(string voucherNum, string productId)
        {
            _voucherNum = voucherNum;
            _productId = productId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string requestUri = string.Format("{0}&{1}={2}&{3}={4}",
                args,
                "voucherNum",
                _voucherNum,
                "productId",
                _productId);

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
