/*
 * Holds the paging, status and sort values for a product list request and renders them as four
 * query pairs, followed by a deviceId pair from the base when one is set. The constructors chain
 * so that each shorter one fills in the values it omits. The setters are public, and the string is
 * rebuilt on each read.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreProductListRequestArgs : AStoreDeviceInfoRequstArgs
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
        /// Chains to sortby "06", then to pageNo "1" and status "01", then to perPage "45". So new
        /// AStoreProductListRequestArgs() gives perPage 45, pageNo 1, status 01 and sortby 06.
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
            : this("45", pageNo, status, sortby)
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
            // With the default constructor and DeviceId "D", this yields
            // "&perPage=45&pageNo=1&status=01&sortby=06". The device class then appends
            // "&deviceId=D", and the root turns the leading "&" into "?".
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
