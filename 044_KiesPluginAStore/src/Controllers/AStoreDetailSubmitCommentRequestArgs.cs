using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDetailSubmitCommentRequestArgs : AStoreRequestArgs
	{
        public readonly string ProductId;
        public readonly string CommentText;

        public AStoreDetailSubmitCommentRequestArgs(string productId, string commentText)
        {
            ProductId = productId;
            CommentText = commentText;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // commentText is escaped, so an '&' or '=' in it stays inside its own pair. Null
            // becomes an empty value.
            var arg = string.Format(
                    "{0}&{1}={2}&{3}={4}",
                    args,
                    "productId", ProductId,
                    "commentText", System.Uri.EscapeDataString(CommentText ?? string.Empty));

            return base.GenerateArgumentStrings(arg);
        }
	}
}
