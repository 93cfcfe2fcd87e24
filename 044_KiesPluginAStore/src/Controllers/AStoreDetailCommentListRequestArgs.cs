/*
 * Builds the arguments of a request for one page of a product's comment list. productId, perPage
 * and pageNo are appended to the incoming argument string, and the base class finishes the result.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public class AStoreDetailCommentListRequestArgs : AStoreRequestArgs
    {
        public readonly string ProductId;
        public readonly string PerPage;
        /// <summary>
        /// PageNo is the only writable field, so the page can be changed after construction. The
        /// next GenerateArgumentStrings call uses its current value.
        /// </summary>
        public string PageNo;
        public AStoreDetailCommentListRequestArgs(string productId, string pageNo, string perPage)
        {
            this.ProductId = productId;
            this.PerPage = perPage;
            this.PageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: args "a=1", ProductId "P1", PerPage "10" and PageNo "2" give
            // "a=1&productId=P1&perPage=10&pageNo=2".
            var paraString = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}", args, "productId", ProductId, "perPage", PerPage, "pageNo", PageNo);
            return base.GenerateArgumentStrings(paraString);
        }
    }
}
