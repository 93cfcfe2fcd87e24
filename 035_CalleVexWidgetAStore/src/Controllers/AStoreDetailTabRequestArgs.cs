/*
 * Holds a product detail tab request: the product, paging, and either a rating or a comment with
 * its id. The three constructors differ in which of these they fill. Fields a constructor does not
 * take are set to empty strings, not left null, and PerPage defaults to "10" except in the
 * five-argument form. Only productId reaches the query text built by the override.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreDetailTabRequestArgs : AStoreRequestArgs
    {
        public readonly string ProductId;
        public readonly string Comment;
        public readonly string CommentId;
        public readonly string MyRate;
        public readonly string PageNo;
        public readonly string PerPage;

        public AStoreDetailTabRequestArgs (string productId, string myRate, string pageNo)
        {
            this.ProductId = productId;
            this.MyRate = myRate;
            this.PageNo = pageNo;
            // Sets both comment fields to empty in one chained assignment, so this rating form
            // never leaves them null.
            this.Comment = this.CommentId = string.Empty;
            this.PerPage = "10";
        }

        public AStoreDetailTabRequestArgs(string productId, string comment, string commentId, string pageNo)
        {
            this.ProductId = productId;
            this.Comment = comment;
            this.CommentId = commentId;
            this.PageNo = pageNo;
            this.MyRate = string.Empty;
            this.PerPage = "10";
        }

        /// <summary>
        /// This is the only constructor that lets the caller choose PerPage.
        /// </summary>
        public AStoreDetailTabRequestArgs(string productId, string comment, string commentId, string pageNo, string perPage)
        {
            this.ProductId = productId;
            this.Comment = comment;
            this.CommentId = commentId;
            this.PageNo = pageNo;
            this.MyRate = string.Empty;
            this.PerPage = perPage;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var paraString = string.Format("{0}&{1}={2}", args, "productId", ProductId);
            return base.GenerateArgumentStrings(paraString);
        }
    }
}
