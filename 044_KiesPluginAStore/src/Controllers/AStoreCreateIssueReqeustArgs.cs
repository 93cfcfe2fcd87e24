/*
 * Builds the arguments for opening an order issue. The caller's prefix comes first, then orderId,
 * shopId and productId as given, then the escaped subject and content, and the whole string goes
 * to the base's GenerateArgumentStrings.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreCreateIssueReqeustArgs : AStoreRequestArgs
    {
        public readonly string OrderId;
        public readonly string ShopId;
        public readonly string ProductId;
        public readonly string QnaSubject;
        public readonly string QnaContent;

        public AStoreCreateIssueReqeustArgs(string orderId, string shopId, string productId, string qnaSubject, string qnaContent)
        {
            OrderId = orderId;
            ShopId = shopId;
            ProductId = productId;
            QnaSubject = qnaSubject;
            QnaContent = qnaContent;
        }

        /// <summary>
        /// The three ids are inserted as they are; only the two text fields pass through
        /// EscapeDataString. Example: prefix "a=1", ids "O1", "S1", "P1", subject "Hi there" and a
        /// null content give
        /// "a=1&amp;orderId=O1&amp;shopId=S1&amp;productId=P1&amp;qnaSubject=Hi%20there&amp;qnaContent=".
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            // qnaSubject and qnaContent are user text and are escaped, so an '&' in them cannot
            // start a new pair. Null formats as an empty value.
            string arg = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}",
                args,
                "orderId", OrderId,
                "shopId", ShopId,
                "productId", ProductId,
                "qnaSubject", System.Uri.EscapeDataString(QnaSubject ?? string.Empty),
                "qnaContent", System.Uri.EscapeDataString(QnaContent ?? string.Empty));
            return base.GenerateArgumentStrings(arg);
        }
    }
}
