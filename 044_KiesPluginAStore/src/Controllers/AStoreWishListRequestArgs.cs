/*
 * Wish list paging arguments with no built-in defaults, so the caller must give the page size and
 * page number. The query appends perPage and pageNo, then the device-info base adds deviceId only
 * when DeviceId is non-empty. For example, ("10", "2") on args "a" gives "a&perPage=10&pageNo=2"
 * while DeviceId stays empty.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public sealed partial class AStoreWishListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        #region Private Field
        private string _perPage;
        private string _pageNo;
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
        #endregion

        public AStoreWishListRequestArgs(string perPage, string pageNo)
        {
            PerPage = perPage;
            PageNo = pageNo;
        }


        protected override string GenerateArgumentStrings(string args)
        {
            string requestUri = string.Format("{0}&{1}={2}&{3}={4}",
                    args,
                    "perPage",
                    PerPage,
                    "pageNo",
                    PageNo);

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
