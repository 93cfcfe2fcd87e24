/*
 * Arguments for one question's detail, sending qnaId, orderId and shopId together. Unlike the
 * shop-info base, this class writes empty order or shop ids as empty parameters rather than
 * dropping them.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class AStoreQnaDetailRequestArgs : AStoreRequestArgs
    {
        #region Private Field
        private string _qnaId = string.Empty;
        private string _orderId = string.Empty;
        private string _shopId = string.Empty;
        #endregion

        #region Property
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
        #endregion

        /// <summary>
        /// Only the question id is known here, so the other two stay empty and the query carries
        /// "orderId=&amp;shopId=".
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
            // Example: ("9", "O1", "S1") on args "a" gives "a&qnaId=9&orderId=O1&shopId=S1". Nulls
            // passed to the three-argument constructor appear as empty values.
            string resultArgs = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}",
                                              args,
                                              "qnaId",
                                              _qnaId,
                                              "orderId",
                                              _orderId,
                                              "shopId",
                                              _shopId);

            return base.GenerateArgumentStrings(resultArgs);
        }
    }
}
