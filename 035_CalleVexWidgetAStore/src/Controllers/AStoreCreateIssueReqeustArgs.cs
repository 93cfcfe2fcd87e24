/*
 * Holds the order, shop, product and question text for a seller inquiry, all fixed at
 * construction. The override appends them as five name=value pairs and then hands the string to
 * the base request arguments.
 */
namespace CalleVex.Widget.AStore.Controllers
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

        protected override string GenerateArgumentStrings(string args)
        {
            // Pair order is orderId, shopId, productId, qnaSubject, qnaContent. Each value is
            // written as given, and a null field becomes an empty value.
            var paraString = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}",
                                           args, "orderId", OrderId, "shopId", ShopId, "productId", ProductId,
                                           "qnaSubject", QnaSubject, "qnaContent", QnaContent);

            return base.GenerateArgumentStrings(paraString);
        }
    }
}
