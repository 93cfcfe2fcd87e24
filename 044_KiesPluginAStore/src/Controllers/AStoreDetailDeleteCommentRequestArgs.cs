/*
 * Builds the arguments for deleting a review comment by appending one commentId pair to the
 * caller's prefix before handing the string to the base.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDetailDeleteCommentRequestArgs : AStoreRequestArgs
	{
        public readonly string CommentId;

        public AStoreDetailDeleteCommentRequestArgs(string commentId)
        {
            CommentId = commentId;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // A null CommentId formats as an empty "commentId=" value.
            var arg = string.Format(
                    "{0}&{1}={2}",
                    args,
                    "commentId", CommentId);

            return base.GenerateArgumentStrings(arg);
        }
	}
}
