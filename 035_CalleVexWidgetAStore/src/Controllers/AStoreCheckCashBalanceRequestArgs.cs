/*
 * Holds a payment type, cash id and cash password and renders them as three query pairs. Each
 * value passes through EscapeValue before it is placed in the string.
 */
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreCheckCashBalanceRequestArgs : AStoreRequestArgs
    {
        private string _paymentTypeId;
        public string PaymentTypeId
        {
            get { return _paymentTypeId; }
            set { _paymentTypeId = value; }
        }

        private string _cashId;
        public string CashId
        {
            get { return _cashId; }
            set { _cashId = value; }
        }

        private string _cashPw;
        public string CashPw
        {
            get { return _cashPw; }
            set { _cashPw = value; }
        }

        public AStoreCheckCashBalanceRequestArgs(string paymentTypeId,
                                                        string cashId,
                                                        string cashPw)
        {
            _paymentTypeId = paymentTypeId;
            _cashId = cashId;
            _cashPw = cashPw;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // EscapeValue percent-encodes reserved characters, so a password "a&b=c" becomes
            // "a%26b%3Dc" and cannot split into extra pairs. A null value stays null, and
            // string.Format writes it as empty, giving "cashPw=".
            string resultString = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}", args,
                                         "paymentTypeId", EscapeValue(_paymentTypeId),
                                         "cashId", EscapeValue(_cashId),
                                         "cashPw", EscapeValue(_cashPw));
            return base.GenerateArgumentStrings(resultString);

        }
    }
}
