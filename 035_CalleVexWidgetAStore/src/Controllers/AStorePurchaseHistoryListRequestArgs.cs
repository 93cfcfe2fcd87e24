/*
 * Holds the paging, status and sort values for the purchase history list and renders them as four
 * query pairs. The constructors chain so that omitted values get fixed defaults. The setters let
 * callers change the page or sort before reading GetArgumentStrings again.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStorePurchaseHistoryListRequestArgs : AStoreRequestArgs
    {
        private string _perPage;
        public string PerPage
        {
            get { return _perPage; }
            set { _perPage = value; }
        }

        private string _pageNo;
        public string PageNo
        {
            get { return _pageNo; }
            set { _pageNo = value; }
        }

        private string _status;
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        private string _sortby;
        public string Sortby
        {
            get { return _sortby; }
            set { _sortby = value; }
        }

        /// <summary>
        /// The defaults are pageNo "1", status "01" and sortby "08", then perPage "10" from the
        /// next constructor, giving "?perPage=10&amp;pageNo=1&amp;status=01&amp;sortby=08".
        /// </summary>
        public AStorePurchaseHistoryListRequestArgs()
            : this("1", "01", "08")
        {
        }

        public AStorePurchaseHistoryListRequestArgs(string pageNo, string status, string sortby)
            : this("10", pageNo, status, sortby)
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
            string resultString = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}",
                                        args,
                                        "perPage", PerPage,
                                        "pageNo", PageNo,
                                        "status", Status,
                                        "sortby", Sortby);

            return base.GenerateArgumentStrings(resultString);
        }
    }   
}
