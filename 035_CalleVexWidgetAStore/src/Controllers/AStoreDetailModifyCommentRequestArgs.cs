/*
 * Carries a comment id and its new text for an edit, both fixed at construction. The override
 * appends them as commentId and commentText pairs, in that order, and then calls the base request
 * arguments; the text is written as given.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreDetailModifyCommentRequestArgs : AStoreRequestArgs
    {
        public readonly string CommentId;
        public readonly string CommentText;
        public AStoreDetailModifyCommentRequestArgs(string commentId, string commentText)
        {
            this.CommentId = commentId;
            this.CommentText = commentText;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var paraString = string.Format("{0}&{1}={2}&{3}={4}", args, "commentId", CommentId, "commentText", CommentText);
            return base.GenerateArgumentStrings(paraString);
        }
    }
}
