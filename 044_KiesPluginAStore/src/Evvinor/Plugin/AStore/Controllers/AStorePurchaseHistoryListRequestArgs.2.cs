/*
 * Paging, status and sort arguments for purchase history, layered on device-info arguments. Its
 * constructors chain to the four-argument one, with page size from the PurchaseHistoryListCount
 * setting unless given, and the override appends perPage, pageNo, status and sortby in that order.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public sealed class AStorePurchaseHistoryListRequestArgs : AStoreDeviceInfoRequstArgs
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
        /// Defaults are page "1", status "01" and sortby "08"; there is no sortby-only constructor
        /// as the product list has.
        /// </summary>
        public AStorePurchaseHistoryListRequestArgs()
            : this(Properties.Settings.Default.PurchaseHistoryListCount, "1", "01", "08")
        {
        }

        public AStorePurchaseHistoryListRequestArgs(string pageNo, string status, string sortby)
            : this(Properties.Settings.Default.PurchaseHistoryListCount, pageNo, status, sortby)
        {
        }

        public AStorePurchaseHistoryListRequestArgs(string perPage, string pageNo, string status, string sortby)
        {
            PerPage = perPage;
            PageNo = pageNo;
            Status = status;
            Sortby = sortby;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // For example args "a=1" with the defaults and a page size of "10" give
            // "a=1&perPage=10&pageNo=1&status=01&sortby=08".
            string append = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}", args, "perPage", PerPage, "pageNo", PageNo, "status", Status, "sortby", Sortby);
            return base.GenerateArgumentStrings(append);
        }
    }
}
