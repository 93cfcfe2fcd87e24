/*
 * Describes one page of the question list, defaulting to 10 per page and page 1. The override
 * reads perPage and pageNo from the properties, so values changed after construction are used. For
 * example, new AStoreQnaListRequestArgs("3") with args "x" gives "x&perPage=10&pageNo=3".
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreQnaListRequestArgs : AStoreRequestArgs
    {
        private string _perPage;
        private string _pageNo;


        public string PerPage { get { return _perPage; } set { _perPage = value; } }
        public string PageNo { get { return _pageNo; } set { _pageNo = value; } }

        public AStoreQnaListRequestArgs()
            : this("10", "1")
        {
        }

        public AStoreQnaListRequestArgs(string pageNo)
            : this("10", pageNo)
        {
        }

        public AStoreQnaListRequestArgs(string perPage, string pageNo)
        {
            this._perPage = perPage;
            this._pageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            var perPageArg = string.Format("{0}&{1}={2}&{3}={4}", args, "perPage", PerPage, "pageNo", PageNo);
            return base.GenerateArgumentStrings(perPageArg);
        }
    }
}
