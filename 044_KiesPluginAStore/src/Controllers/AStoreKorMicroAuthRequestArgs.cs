/*
 * Builds the Korean micro-payment authentication arguments on top of the device-info request args.
 * The constructor stores eleven arguments in twelve fields, copying emailId into both the imei and
 * udid fields. GenerateArgumentStrings appends twelve pairs, from productId through udid, before
 * handing off to the base.
 */
using System;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{
	public class AStoreKorMicroAuthRequestArgs : AStoreDeviceInfoRequstArgs
	{
		private string _productId = null;

		private string _guid = null;

		private string _galsaren = null;

		private string _mnc = null;

		private string _authNID = null;

		private string _authPNum = null;

		private string _usimCD = null;

		private string _agreeCD = null;

		private string _typeCD = null;

		private string _carrier = null;

		private string _imei = null;

		private String _udid = null;

		public AStoreKorMicroAuthRequestArgs(string productId, string guid,
			string galsaren, string mnc,
			string authNID, string authPNum,
			string usimCD, string agreeCD,
			string typeCD, string carrier,
			string emailId)
		{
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
			// Both device identifiers take the emailId argument, so imei and udid hold the same
			// value.
			this._imei = this._udid = emailId;
		}

		/// <summary>
		/// The udid pair is formatted from _imei. Because both fields are set from emailId, the two
		/// sent values are identical.
		/// </summary>
		protected override string GenerateArgumentStrings(string args)
		{
			// Null fields format as empty values, e.g. "galsaren=". Values go in unescaped, so an '&'
			// or '=' inside one splits the pair.
			string arg = string.Format(
				"{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}&{13}={14}&{15}={16}&{17}={18}&{19}={20}&{21}={22}&{23}={24}",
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
				"udid", _imei);
			return base.GenerateArgumentStrings(arg);
		}
	}
}
