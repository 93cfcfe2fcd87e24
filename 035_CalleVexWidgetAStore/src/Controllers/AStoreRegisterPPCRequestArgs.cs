/*
 * Holds the five values of a PPC registration: payment type, card number, card password, card
 * price and card company sequence. It renders them as five query pairs, and each value passes
 * through EscapeValue so that reserved characters in the card data are percent-encoded.
 */
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreRegisterPPCRequestArgs : AStoreRequestArgs
    {
        private string _paymentTypeId;
        public string PaymentTypeId
        {
            get { return _paymentTypeId; }
            set { _paymentTypeId = value; }
        }

        private string _cardNum;
        public string CardNum
        {
            get { return _cardNum; }
            set { _cardNum = value; }
        }

        private string _cardPw;
        public string CardPw
        {
            get { return _cardPw; }
            set { _cardPw = value; }
        }

        private string _cardPrice;
        public string CardPrice
        {
            get { return _cardPrice; }
            set { _cardPrice = value; }
        }

        private string _cardCorpSeq;
        public string CardCorpSeq
        {
            get { return _cardCorpSeq; }
            set { _cardCorpSeq = value; }
        }

        /// <summary>
        /// All five values are set here. The setters allow later changes, and those changes are
        /// picked up because the string is built again on each GetArgumentStrings read.
        /// </summary>
        public AStoreRegisterPPCRequestArgs(string paymentTypeId,
                                                    string cardNum,
                                                    string cardPw,
                                                    string cardPrice,
                                                    string cardCorpSeq)
        {
            _paymentTypeId = paymentTypeId;
            _cardNum = cardNum;
            _cardPw = cardPw;
            _cardPrice = cardPrice;
            _cardCorpSeq = cardCorpSeq;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // The pairs always come out in this order. For example, cardNum "1234 5678" becomes
            // "cardNum=1234%205678". A null value is written as empty, so its key is still sent.
            string resultString = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}",
                                        args,
                                        "paymentTypeId", EscapeValue(_paymentTypeId),
                                        "cardNum", EscapeValue(_cardNum),
                                        "cardPw", EscapeValue(_cardPw),
                                        "cardPrice", EscapeValue(_cardPrice),
                                        "cardCorpSeq", EscapeValue(_cardCorpSeq));

            return base.GenerateArgumentStrings(resultString);
        }
    }
}
