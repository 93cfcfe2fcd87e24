/*
 * Paging, status and sort values plus a start and end date for stamp event requests, with the
 * optional device id from the base. The parameterless and five-argument constructors take the page
 * size from the PurchaseHistoryListCount setting and chain to the six-argument constructor. The
 * parameterless one also uses page "1", status "01", sort "08" and empty dates.
 * GenerateArgumentStrings appends perPage, pageNo, status and sortby, then hands the string to the
 * device-info base.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public sealed class AStoreStempEventRequestArgs : AStoreDeviceInfoRequstArgs
    {
        #region Private Field
        private string _perPage;
        private string _pageNo;
        private string _status;
        private string _sortby;
        private string _startDate;
        private string _endDate;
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
        public string StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        public string EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        #endregion
        public AStoreStempEventRequestArgs()
            : this(Plugin.AStore.Properties.Settings.Default.PurchaseHistoryListCount, "1", "01", "08", "", "")
        {

        }

        public AStoreStempEventRequestArgs(string pageNo, string status, string sortby, string startdete, string enddate)
            : this(Plugin.AStore.Properties.Settings.Default.PurchaseHistoryListCount, pageNo, status, sortby,startdete,enddate)
        {

        }

        /// <summary>
        /// The parameters startdete and enddate are stored in StartDate and EndDate. DeviceId
        /// starts empty because the base's parameterless constructor runs first.
        /// </summary>
        public AStoreStempEventRequestArgs(string perPage, string pageNo, string status, string sortby,string startdete, string enddate)
        {
            PerPage = perPage;
            PageNo = pageNo;
            Status = status;
            Sortby = sortby;
            StartDate = startdete;
            EndDate = enddate;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Example: page size "10" with the other defaults on args "a" gives
            // "a&perPage=10&pageNo=1&status=01&sortby=08". deviceId is added only once it has been
            // set.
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
