/*
 * Extends the paid purchase-complete arguments with a payment type id for prepaid purchases. Both
 * constructors forward the shared purchase values to the base and store only paymentTypeId here.
 * The second constructor also passes rentalTerm to the base. GenerateArgumentStrings appends one
 * paymentTypeId pair to the caller's prefix and then lets the base build on the result.
 */
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{    
    public partial class AStorePrePaidPurchaseCompleteRequestArgs : AStorePaidPurchaseCompleteRequestArgs
    {
        private string _paymentTypeId;
        
		public AStorePrePaidPurchaseCompleteRequestArgs(string productId,
															string categoryId,
															string freeTrialDownYn,
															string totalAmount,
															string guid,
															string easyBuySetlement,
															string isCompatible,
															string couponIssuedSeq,
															bool isFullDiscounted,
															string key,
															string galsaren,
															string mnc,
															string csc,
															string paymentTypeId)
			: base(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, isFullDiscounted, key, galsaren, mnc, csc)
		{
			_paymentTypeId = paymentTypeId;
		}

		/// <summary>
		/// Use this overload when a rental term applies; rentalTerm goes only to the base's
		/// matching overload.
		/// </summary>
		public AStorePrePaidPurchaseCompleteRequestArgs(string productId,
															string categoryId,
															string freeTrialDownYn,
															string totalAmount,
															string guid,
															string easyBuySetlement,
															string isCompatible,
															string couponIssuedSeq,
															bool isFullDiscounted,
															string key,
															string galsaren,
															string mnc,
															string csc,
															string paymentTypeId,
															string rentalTerm)
			: base(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, isFullDiscounted, key, galsaren, mnc, csc, rentalTerm)
		{
			_paymentTypeId = paymentTypeId;
		}

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: prefix "k=v" and type "P1" give "k=v&paymentTypeId=P1", and a null type
            // gives "k=v&paymentTypeId=".
            var arg = string.Format("{0}&{1}={2}", args, "paymentTypeId", _paymentTypeId);
			return base.GenerateArgumentStrings(arg);
        }
    }

}
