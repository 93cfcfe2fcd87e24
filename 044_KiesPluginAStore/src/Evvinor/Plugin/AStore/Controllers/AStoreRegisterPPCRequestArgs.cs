/*
 * Arguments for a card registration request. The payment type id, card number, card password, card
 * price and card company sequence are stored at construction and exposed through read-write
 * properties. They are appended to the query in that order before AStoreRequestArgs is called.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public sealed class AStoreRegisterPPCRequestArgs : AStoreRequestArgs
    {
        #region Private Field
        private string _paymentTypeId;
        private string _cardNum;
        private string _cardPw;
        private string _cardPrice;
        private string _cardCorpSeq;
        #endregion

        #region Property
        public string PaymentTypeId
        {
            get { return _paymentTypeId; }
            set { _paymentTypeId = value; }
        }

        public string CardNum
        {
            get { return _cardNum; }
            set { _cardNum = value; }
        }

        public string CardPw
        {
            get { return _cardPw; }
            set { _cardPw = value; }
        }

        public string CardPrice
        {
            get { return _cardPrice; }
            set { _cardPrice = value; }
        }

        public string CardCorpSeq
        {
            get { return _cardCorpSeq; }
            set { _cardCorpSeq = value; }
        }
        #endregion

        public AStoreRegisterPPCRequestArgs(string paymentTypeId, string cardNum, string cardPw, string cardPrice, string cardCorpSeq)
        {
            _paymentTypeId = paymentTypeId;
            _cardNum = cardNum;
            _cardPw = cardPw;
            _cardPrice = cardPrice;
            _cardCorpSeq = cardCorpSeq;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Placeholders come in name/value pairs, {1}={2} through {9}={10}, so a new parameter
            // needs two more indexes at the end. The values are read from the backing fields, so a
            // value changed through a setter after construction is still the one sent. Null fields
            // appear as empty values.
            string requestUri = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}",
                args,
                "paymentTypeId",
                _paymentTypeId,
                "cardNum",
                _cardNum,
                "cardPw",
                _cardPw,
                "cardPrice",
                _cardPrice,
                "cardCorpSeq",
                _cardCorpSeq);

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
