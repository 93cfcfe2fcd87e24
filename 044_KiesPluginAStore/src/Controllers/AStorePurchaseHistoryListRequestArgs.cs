/*
 * Paging, status and sort arguments for the purchase history list, with the optional device id
 * inherited from the base. The parameterless and three-argument constructors take the page size
 * from the PurchaseHistoryListCount setting and chain to the four-argument constructor. The
 * parameterless one also fixes page "1", status "01" and sort "08".
 */
namespace Kies.Plugin.AStore.Controllers
{
    public sealed partial class AStorePurchaseHistoryListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        #region Private Field
        private string _perPage;
        private string _pageNo;
        private string _status;
        private string _sortby;
        #endregion

        #region Property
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

        #endregion
        public AStorePurchaseHistoryListRequestArgs()
            : this(Plugin.AStore.Properties.Settings.Default.PurchaseHistoryListCount, "1", "01", "08")
        {

        }

        public AStorePurchaseHistoryListRequestArgs(string pageNo, string status, string sortby)
            : this(Plugin.AStore.Properties.Settings.Default.PurchaseHistoryListCount, pageNo, status, sortby)
        {

        }

        /// <summary>
        /// Every constructor ends here. The base is built without a device id, so none is sent
        /// until DeviceId is set.
        /// </summary>
        public AStorePurchaseHistoryListRequestArgs(string perPage, string pageNo, string status, string sortby)
        {
            PerPage = perPage;
            PageNo = pageNo;
            Status = status;
            Sortby = sortby;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: page size "10", page "2", status "01" and sort "08" on args "a" give
            // "a&perPage=10&pageNo=2&status=01&sortby=08". A null value is written as an empty
            // one.
            string requestUri = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}",
                    args,
                    "perPage",
                    PerPage,
                    "pageNo",
                    PageNo,
                    "status",
                    Status,
                    "sortby",
                    Sortby);

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
