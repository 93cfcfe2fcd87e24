/*
 * Builds the Korean micro-payment purchase-complete arguments. The base receives only the product,
 * category, trial, compatibility, coupon, discount and key values. The authentication fields, an
 * OTP and the device identifiers are kept locally instead. GenerateArgumentStrings appends
 * thirteen pairs, from productId through otp, and then calls the base.
 */
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{
	/// <summary>
	/// 구매 완료
	/// </summary>
	public class AStoreKorMicroPurchaseRequestArgs : AStorePaidPurchaseCompleteRequestArgs
	{
		private string _productId = string.Empty;

		private string _guid = string.Empty;

		private string _galsaren = string.Empty;

		private string _mnc = string.Empty;

		private string _authNID = string.Empty;

		private string _authPNum = string.Empty;

		private string _usimCD = string.Empty;

		private string _agreeCD = string.Empty;

		private string _typeCD = string.Empty;

		private string _carrier = string.Empty;

		private string _imei = string.Empty;

		private string _udid = string.Empty;

		private string _otp = string.Empty;

		/// <summary>
		/// The base receives empty strings for totalAmount, guid, easyBuySetlement, galsaren, mnc and
		/// csc. Guid, galsaren and mnc are sent through this class's own pairs instead.
		/// </summary>
		public AStoreKorMicroPurchaseRequestArgs(string productId, string guid,
			string galsaren, string mnc,
			string authNID, string authPNum,
			string usimCD, string agreeCD,
			string typeCD, string carrier,
			string emailId, string otp, 
			string categoryId, string freeTrialDownYn, string deviceName, string isCompatible, string couponIssuedSeq, bool isFullDiscounted, string key, string rentalTerm)
			: base(productId, categoryId, freeTrialDownYn, string.Empty, string.Empty, string.Empty, isCompatible, couponIssuedSeq, isFullDiscounted, key, string.Empty, string.Empty, string.Empty)
		{
			// productId is kept here as well as passed to the base, and it is written as this
			// class's own productId pair.
			this._productId = productId;
			this._guid = guid;
			this._galsaren = galsaren;
			this._mnc = mnc;
			this._authNID = authNID;
			this._authPNum = authPNum;
			this._usimCD = usimCD;
			this._agreeCD = agreeCD;
			this._typeCD = typeCD;
			this._carrier = carrier;
			// emailId fills both imei and udid.
			this._imei = this._udid = emailId;
			this._otp = otp;
		}

		/// <summary>
		/// The pair order matches the auth request, with otp added last. Example: prefix "s=1" and
		/// otp "123456" give a string ending in "&amp;otp=123456" before it reaches the base. Nulls
		/// format as empty.
		/// </summary>
		protected override string GenerateArgumentStrings(string args)
		{
			string arg = string.Format(
				"{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}&{13}={14}&{15}={16}&{17}={18}&{19}={20}&{21}={22}&{23}={24}&{25}={26}",
				args,
				"productId", _productId,
				"guid", _guid,
				"galsaren", _galsaren,
				"mnc", _mnc,
				"authNID", _authNID,
				"authPNum", _authPNum,
				"usimCD", _usimCD,
				"agreeCD", _agreeCD,
				"typeCD", _typeCD,
				"carrier", _carrier,
				"imei", _imei,
				"udid", _imei,
				"otp", _otp);
			return base.GenerateArgumentStrings(arg);
		}
	}
}
