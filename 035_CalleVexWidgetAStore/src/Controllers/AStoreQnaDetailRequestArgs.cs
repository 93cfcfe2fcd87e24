/*
 * Identifies one question for a detail request by its id, optionally with order and shop ids. The
 * one-argument constructor sets order and shop to empty strings, so the query still carries
 * orderId= and shopId= with no value. The pairs qnaId, orderId and shopId are read from the fields
 * and then passed to the base.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreQnaDetailRequestArgs : AStoreRequestArgs
    {
        private string _qnaId;
        private string _orderId;
        private string _shopId;

        public string QnaId { get { return _qnaId; } set { _qnaId = value; } }
        public string OrderId { get { return _orderId; } set { _orderId = value; } }
        public string ShopId { get { return _shopId; } set { _shopId = value; } }

        public AStoreQnaDetailRequestArgs(string qnaId)
        {
            _qnaId = qnaId;
            _orderId = string.Empty;
            _shopId = string.Empty;
        }

        public AStoreQnaDetailRequestArgs(string qnaId, string orderId, string shopId)
        {
            this._qnaId = qnaId;
            this._orderId = orderId;
            this._shopId = shopId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var perPageArg = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}", args, "qnaId", this._qnaId, "orderId", this._orderId, "shopId", this._shopId);
            return base.GenerateArgumentStrings(perPageArg);
        }
    }
}
