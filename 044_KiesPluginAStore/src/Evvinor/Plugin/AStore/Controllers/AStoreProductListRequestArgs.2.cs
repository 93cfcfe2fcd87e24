/*
 * Paging, status and sort arguments for a product list, layered on device-info arguments. Shorter
 * constructors fill defaults and chain down to the four-argument one, which stores every value
 * through its property; the override then appends all four as pairs.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreProductListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        string _perPage;
        string _pageNo;
        string _status;
        string _sortby;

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

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Sortby
        {
            get { return _sortby; }
            set { _sortby = value; }
        }

        /// <summary>
        /// The chain from here sets sortby "06", then pageNo "1" and status "01", then perPage from
        /// the CategoryListCount setting.
        /// </summary>
        public AStoreProductListRequestArgs()
            : this("06")
        {
        }

        public AStoreProductListRequestArgs(string sortby)
            : this("1", "01", sortby)
        {
        }

        public AStoreProductListRequestArgs(string pageNo, string status, string sortby)
            : this(Properties.Settings.Default.CategoryListCount, pageNo, status, sortby)
        {
        }

        public AStoreProductListRequestArgs(string perPage, string pageNo, string status, string sortby)
        {
            PerPage = perPage;
            PageNo = pageNo;
            Status = status;
            Sortby = sortby;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Subclasses without their own override inherit this order; args "a=1" with "20", "1",
            // "01", "06" give "a=1&perPage=20&pageNo=1&status=01&sortby=06".
            string append = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}", args, "perPage", PerPage, "pageNo", PageNo, "status", Status, "sortby", Sortby);
            return base.GenerateArgumentStrings(append);
        }
    }
}
