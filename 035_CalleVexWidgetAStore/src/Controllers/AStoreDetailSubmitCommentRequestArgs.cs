/*
 * Carries a product id and the text of a new comment. The override appends productId and
 * commentText pairs, in that order, to the incoming text before calling the base class; the text
 * is written as given.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreDetailSubmitCommentRequestArgs : AStoreRequestArgs
    {
        public readonly string ProductId;
        public readonly string CommentText;
        public AStoreDetailSubmitCommentRequestArgs(string productId, string commentText)
        {
            this.ProductId = productId;
            this.CommentText = commentText;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var paraString = string.Format("{0}&{1}={2}&{3}={4}", args, "productId", ProductId, "commentText", CommentText);
            return base.GenerateArgumentStrings(paraString);
        }
    }
}
