/*
 * Middle layer for purchases that involve payment. It keeps the total amount, guid, settlement
 * flag, compatibility flag and coupon issue number, and appends them as five pairs after the
 * incoming text. The purchase-complete base then adds the product and carrier pairs. Subclasses
 * for specific payment kinds put their own pairs before these.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AStorePaidPurchaseCompleteRequestArgs : AStorePurchaseCompleteRequestArgs
    {
        private string _totalAmount;
        private string _guid;
        private string _easyBuySettlement;
        private string _isCompatible;
        private string _couponIssuedSeq;


        /// <summary>
        /// This is the only value here with a public setter, so it can change after construction
        /// and before the query is built.
        /// </summary>
        public string EasyBuySettlement
        {
            get { return _easyBuySettlement; }
            set { _easyBuySettlement = value; }
        }

        /// <summary>
        /// The parameter is spelled easyBuySetlement, but the query key written is
        /// easyBuySettlement.
        /// </summary>
        public AStorePaidPurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string totalAmount, string guid, string easyBuySetlement,
                                                        string isCompatible, string couponIssuedSeq, string key, string galsaren, string mnc, string csc)
            : base(productId, categoryId, freeTrialDownYn, key, galsaren, mnc, csc)
        {
            this._totalAmount = totalAmount;
            this._guid = guid;
            this._easyBuySettlement = easyBuySetlement;
            this._isCompatible = isCompatible;
            this._couponIssuedSeq = couponIssuedSeq;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var paymentInfoArg = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}",
                                        args, "totalAmount", this._totalAmount, "guid", this._guid, "easyBuySettlement", this._easyBuySettlement, "isCompatible", this._isCompatible, "couponIssuedSeq", this._couponIssuedSeq);
            return base.GenerateArgumentStrings(paymentInfoArg);
        }
    }
}
