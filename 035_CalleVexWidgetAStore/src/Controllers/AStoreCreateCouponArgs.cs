/*
 * Holds a voucher number and a product id and renders them as "?voucherNum=...&productId=..."
 * through the base request class.
 */
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreCreateCouponArgs : AStoreRequestArgs
    {
        private string _voucherNum;
        private string _productId;

        public AStoreCreateCouponArgs(string voucherNum, string productId)
        {
            _voucherNum = voucherNum;
            _productId = productId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // string.Format writes a null value as empty, so a null voucher still yields
            // "voucherNum=" in the query.
            string resultString = string.Format("{0}&{1}={2}&{3}={4}", args, "voucherNum", _voucherNum, "productId", _productId);


            return base.GenerateArgumentStrings(resultString);
        }
    }
}
