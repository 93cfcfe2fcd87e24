/*
 * Holds perPage and pageNo for a wish-list page request. With perPage "20" and pageNo "2", it
 * renders "?perPage=20&pageNo=2". Both setters are public, and the string is built on each read,
 * so the same object can request another page.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreWishListRequestArgs : AStoreRequestArgs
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

        public AStoreWishListRequestArgs(string perPage, string pageNo)
        {
            PerPage = perPage;
            PageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultString = string.Format("{0}&{1}={2}&{3}={4}", args, "perPage", PerPage, "pageNo", PageNo);


            return base.GenerateArgumentStrings(resultString);
        }
    }
}
