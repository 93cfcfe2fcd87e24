/*
 * Carries the id of a comment to delete. The override adds a single commentId pair after the
 * incoming text and passes the result to the base; a null id yields "commentId=".
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreDetailDeleteCommentRequestArgs : AStoreRequestArgs
    {
        public readonly string CommentId;
        public AStoreDetailDeleteCommentRequestArgs(string commentId)
        {
            this.CommentId = commentId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var paraString = string.Format("{0}&{1}={2}", args, "commentId", CommentId);
            return base.GenerateArgumentStrings(paraString);
        }
    }
}
