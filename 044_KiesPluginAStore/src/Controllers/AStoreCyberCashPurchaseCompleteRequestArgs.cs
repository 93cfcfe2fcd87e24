/*
 * Extends the paid purchase-complete arguments with cyber-cash payment fields: a payment type id,
 * a cash id and a cash password. Both constructors pass the thirteen shared purchase values to the
 * base unchanged and keep the three cash values locally. The second constructor also forwards a
 * rental term to the base. When the argument string is built, the three cash pairs are appended to
 * the caller's prefix and the result then goes through the base's own GenerateArgumentStrings.
 */
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{
	public partial class AStoreCyberCashPurchaseCompleteRequestArgs : AStorePaidPurchaseCompleteRequestArgs
	{
		private string _paymentTypeId;
		private string _cashId;
		private string _cashPw;

		/// <summary>
		/// 구매, 변경화폐 결제 인수
		/// </summary>
		public AStoreCyberCashPurchaseCompleteRequestArgs(string productId,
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
															string cashId,
															string cashPw)
			: base(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, isFullDiscounted, key, galsaren, mnc, csc)
		{
			_paymentTypeId = paymentTypeId;
			_cashId = cashId;
			_cashPw = cashPw;
		}

		/// <summary>
		/// Same as the first constructor, but rentalTerm is forwarded to the base's rental-term
		/// overload and is not stored here.
		/// </summary>
		public AStoreCyberCashPurchaseCompleteRequestArgs(string productId,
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
															string cashId,
															string cashPw, string rentalTerm)
			: base(productId, categoryId, freeTrialDownYn, totalAmount, guid, easyBuySetlement, isCompatible, couponIssuedSeq, isFullDiscounted, key, galsaren, mnc, csc, rentalTerm)
		{
			_paymentTypeId = paymentTypeId;
			_cashId = cashId;
			_cashPw = cashPw;
		}

		protected override string GenerateArgumentStrings(string args)
		{
			// None of the three values is escaped, and a null one formats as an empty value.
			// Example: prefix "x=1" with type "T", id "u" and password "p" gives
			// "x=1&paymentTypeId=T&cashId=u&cashPw=p".
			string arg = string.Format(
				"{0}&{1}={2}&{3}={4}&{5}={6}",
				args,
				"paymentTypeId", _paymentTypeId,
				"cashId", _cashId,
				"cashPw", _cashPw);
			return base.GenerateArgumentStrings(arg);
		}
	}
}
