/*
 * Paging arguments for a wish list on top of device-info arguments; unlike the other list
 * arguments it has no defaults, so callers must give both page size and page number.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public sealed class AStoreWishListRequestArgs : AStoreDeviceInfoRequstArgs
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

        public AStoreWishListRequestArgs(string perPage, string pageNo)
        {
            PerPage = perPage;
            PageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Both values are appended as perPage and pageNo after the incoming pairs.
            string append = string.Format("{0}&{1}={2}&{3}={4}", args, "perPage", PerPage, "pageNo", PageNo);
            return base.GenerateArgumentStrings(append);
        }
    }
}
