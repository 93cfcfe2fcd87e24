/*
 * Holds detail-tab request state: a product id, then either a rating or a comment with its comment
 * id, plus a page number and a page size. Each constructor fills the fields it does not take with
 * empty strings, so none of them is left null by construction. PerPage is "10" unless the
 * five-argument constructor supplies it. Of all these fields, only productId is written by
 * GenerateArgumentStrings.
 */
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDetailTabRequestArgs : AStoreRequestArgs
    {
        public readonly string ProductId;
        public readonly string Comment;
        public readonly string CommentId;
        public readonly string MyRate;
        public readonly string PageNo;
        public readonly string PerPage;

        public AStoreDetailTabRequestArgs(string productId, string myRate, string pageNo)
        {
            ProductId = productId;
            MyRate = myRate;
            PageNo = pageNo;

            // The chained assignment empties both comment fields in one step for the rating form.
            Comment = CommentId = string.Empty;
            PerPage = "10";
        }

        /// <summary>
        /// This is the comment form. MyRate is emptied, and the page size stays at the default of
        /// "10".
        /// </summary>
        public AStoreDetailTabRequestArgs(string productId, string comment, string commentId, string pageNo)
        {
            ProductId = productId;
            Comment = comment;
            CommentId = commentId;
            PageNo = pageNo;
            
            MyRate = string.Empty;
            PerPage = "10";
        }

        public AStoreDetailTabRequestArgs(string productId, string comment, string commentId, string pageNo, string perPage)
        {
            ProductId = productId;
            Comment = comment;
            CommentId = commentId;
            PageNo = pageNo;

            MyRate = string.Empty;
            PerPage = perPage;
        }

        /// <summary>
        /// Example: prefix "t=1" and product "42" give "t=1&amp;productId=42"; the page, rating and
        /// comment fields are not added.
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            var arg = string.Format(
                    "{0}&{1}={2}",
                    args,
                    "productId", ProductId);

            return base.GenerateArgumentStrings(arg);
        }
    }
}
