/*
 * Arguments for checking a cash balance. The payment type id, cash id and cash password are
 * appended in that order and passed to AStoreRequestArgs.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public sealed class AStoreCheckCashBalanceRequestArgs : AStoreRequestArgs
    {
        #region Private Field
        private string _paymentTypeId;
        private string _cashId;
        private string _cashPw;
        #endregion

        #region Property
        public string PaymentTypeId
        {
            get { return _paymentTypeId; }
            set { _paymentTypeId = value; }
        }

        public string CashId
        {
            get { return _cashId; }
            set { _cashId = value; }
        }

        public string CashPw
        {
            get { return _cashPw; }
            set { _cashPw = value; }
        }
        #endregion

        public AStoreCheckCashBalanceRequestArgs(string paymentTypeId, string cashId, string cashPw)
        {
            _paymentTypeId = paymentTypeId;
            _cashId = cashId;
            _cashPw = cashPw;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // The cash id and password are percent-encoded so that characters such as & or = stay
            // inside their value; for example, "a b&c" becomes "a%20b%26c". Null is turned into an
            // empty string first because EscapeDataString throws on null. paymentTypeId goes in as
            // given.
            string requestUri = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}",
                args,
                "paymentTypeId",
                _paymentTypeId,
                "cashId",
                System.Uri.EscapeDataString(_cashId ?? string.Empty),
                "cashPw",
                System.Uri.EscapeDataString(_cashPw ?? string.Empty));

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
