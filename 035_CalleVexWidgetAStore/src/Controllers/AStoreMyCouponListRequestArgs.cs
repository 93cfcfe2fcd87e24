/*
 * Describes one page of the user's coupon list, defaulting to 10 items per page and page 1. The
 * one-argument constructor keeps 10 per page and takes only the page. The override reads perPage
 * and pageNo through the settable properties, so changes made after construction reach the query.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreMyCouponListRequestArgs : AStoreRequestArgs
    {
        private string _perPage;
        private string _pageNo;
        

        public string PerPage { get { return _perPage; } set { _perPage = value; } }
        public string PageNo { get { return _pageNo; } set { _pageNo = value; } }

        public AStoreMyCouponListRequestArgs()
            : this("10", "1")
        {
        }

        public AStoreMyCouponListRequestArgs(string pageNo)
            : this("10", pageNo)
        {
        }

        public AStoreMyCouponListRequestArgs(string perPage, string pageNo)
        {
            this._perPage = perPage;
            this._pageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var perPageArg = string.Format("{0}&{1}={2}&{3}={4}", args, "perPage", PerPage, "pageNo", PageNo);
            return base.GenerateArgumentStrings(perPageArg);
        }
    }
}
