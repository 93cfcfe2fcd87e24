using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDetailModifyCommentRequestArgs : AStoreRequestArgs
	{
        public readonly string CommentId;
        public readonly string CommentText;

        public AStoreDetailModifyCommentRequestArgs(string commentId, string commentText)
        {
            CommentId = commentId;
            CommentText = commentText;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // The comment is identified by commentId alone, with no productId. commentText is
            // escaped, as in the submit request.
            var arg = string.Format(
                    "{0}&{1}={2}&{3}={4}",
                    args,
                    "commentId", CommentId,
                    "commentText", System.Uri.EscapeDataString(CommentText ?? string.Empty));

            return base.GenerateArgumentStrings(arg);
        }
	}
}
