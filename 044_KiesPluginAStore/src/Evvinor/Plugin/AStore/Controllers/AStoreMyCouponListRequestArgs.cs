/*
 * Paging arguments for a coupon list: page size and page number travel as strings and are appended
 * as perPage and pageNo on top of the base query.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreMyCouponListRequestArgs : AStoreRequestArgs
    {
        string _perPage;
        string _pageNo;

        public string PerPage
        {
            get { return _perPage; }
            set { _perPage = value; }
        }

        public string PageNo
        {
            get { return _pageNo; }
            set { _pageNo = value; }
        }

        /// <summary>
        /// The shorter constructors chain into the two-argument one, taking page size from the
        /// VoucherListCount setting and page "1" when none is given.
        /// </summary>
        public AStoreMyCouponListRequestArgs()
            : this(Properties.Settings.Default.VoucherListCount, "1")
        {
        }

        public AStoreMyCouponListRequestArgs(string pageNo)
            : this(Properties.Settings.Default.VoucherListCount, pageNo)
        {
        }

        public AStoreMyCouponListRequestArgs(string perPage, string pageNo)
        {
            _perPage = perPage;
            _pageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Properties are read at build time, so setter changes after construction are what get
            // sent; args "a=1" with "20" and "3" give "a=1&perPage=20&pageNo=3".
            string append = string.Format("{0}&{1}={2}&{3}={4}", args, "perPage", PerPage, "pageNo", PageNo);
            return base.GenerateArgumentStrings(append);
        }
    }
}
