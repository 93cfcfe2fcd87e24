/*
 * Paging arguments for a question list, sent as perPage and pageNo pairs; the shorter constructors
 * take page size from the QnaListCount setting and default to page "1".
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public class AStoreQnaListRequestArgs : AStoreRequestArgs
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

        public AStoreQnaListRequestArgs()
            : this(Properties.Settings.Default.QnaListCount, "1")
        {
        }

        public AStoreQnaListRequestArgs(string pageNo)
            : this(Properties.Settings.Default.QnaListCount, pageNo)
        {
        }

        public AStoreQnaListRequestArgs(string perPage, string pageNo)
        {
            _perPage = perPage;
            _pageNo = pageNo;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // Properties are read here rather than at construction, so values changed through
            // setters are what get sent; with page "2" the string ends in "&pageNo=2".
            string append = string.Format("{0}&{1}={2}&{3}={4}", args, "perPage", PerPage, "pageNo", PageNo);
            return base.GenerateArgumentStrings(append);
        }
    }
}
