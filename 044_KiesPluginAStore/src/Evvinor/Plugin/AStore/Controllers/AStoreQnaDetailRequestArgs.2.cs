/*
 * Identifies one question by id, with optional order and shop ids, and appends all three as qnaId,
 * orderId and shopId pairs.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreQnaDetailRequestArgs : AStoreRequestArgs
    {
        string _qnaId;
        string _orderId;
        string _shopId;

        public string QnaId
        {
            get { return _qnaId; }
            set { _qnaId = value; }
        }

        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        public string ShopId
        {
            get { return _shopId; }
            set { _shopId = value; }
        }


        /// <summary>
        /// Order and shop ids become empty strings, so their keys are still sent with empty values
        /// rather than dropped.
        /// </summary>
        public AStoreQnaDetailRequestArgs(string qnaId)
        {
            _qnaId = qnaId;
            _orderId = string.Empty;
            _shopId = string.Empty;
        }

        public AStoreQnaDetailRequestArgs(string qnaId, string orderId, string shopId)
        {
            _qnaId = qnaId;
            _orderId = orderId;
            _shopId = shopId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Args "a=1" and qnaId "5" from the one-argument constructor give
            // "a=1&qnaId=5&orderId=&shopId="; null values set later also format as empty.
            string append = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}", args, "qnaId", _qnaId, "orderId", _orderId, "shopId", _shopId);
            return base.GenerateArgumentStrings(append);
        }
    }
}
