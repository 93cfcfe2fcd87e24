/*
 * Paid purchase-complete arguments with a payment type. The override puts a paymentTypeId pair
 * directly after the incoming text; the paid layer then appends its payment pairs and the
 * purchase-complete layer its product and carrier pairs. For example, args "x" and type "5" pass
 * "x&paymentTypeId=5" to the paid layer.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStorePrePaidPurchaseCompleteRequestArgs : AStorePaidPurchaseCompleteRequestArgs
    {
        private string _paymentTypeId;

        public AStorePrePaidPurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string totalAmount, string guid, string easyBuySetlement,
                                                        string isCompatible, string couponIssuedSeq, string key, string galsaren, string mnc, string csc, string paymentTypeId)
            : base(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, key, galsaren, mnc, csc)
        {
            _paymentTypeId = paymentTypeId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var paymentArg = string.Format("{0}&{1}={2}", args, "paymentTypeId", this._paymentTypeId);
            return base.GenerateArgumentStrings(paymentArg);
        }
    }
}
