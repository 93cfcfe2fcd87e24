/*
 * Extends the paid purchase-complete arguments with a payment type and a cash id and password. Its
 * override runs first in the chain: it appends paymentTypeId, cashId and cashPw after the incoming
 * text. The paid layer then adds the payment pairs, and the purchase-complete layer adds the
 * product and carrier pairs.
 */
using CalleVex.Widget.AStore.Models;


namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreCyberCashPurchaseCompleteRequestArgs : AStorePaidPurchaseCompleteRequestArgs
    {
        private string _paymentTypeId;
        private string _cashId;
        private string _cashPw;

        /// <summary>
        /// The first twelve parameters go unchanged and in the same order to the paid base; only
        /// the last three are kept here.
        /// </summary>
        public AStoreCyberCashPurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string totalAmount, string guid, string easyBuySetlement,
                                                        string isCompatible, string couponIssuedSeq, string key, string galsaren, string mnc, string csc, string paymentTypeId, string cashId, string cashPw)
            : base(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, key, galsaren, mnc, csc)
        {
            _paymentTypeId = paymentTypeId;
            _cashId = cashId;
            _cashPw = cashPw;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var cashArgs = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}",
                args, "paymentTypeId", this._paymentTypeId, "cashId", this._cashId, "cashPw", this._cashPw);
            return base.GenerateArgumentStrings(cashArgs);
        }
    }
}
