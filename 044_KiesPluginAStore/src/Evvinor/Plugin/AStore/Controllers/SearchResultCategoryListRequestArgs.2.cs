namespace Evvinor.Plugin.AStore.Controllers
{
    public class SearchResultCategoryListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        string _searchKeyword;

        public string SearchKeyword
        {
            get { return _searchKeyword; }
            set { _searchKeyword = value; }
        }

        public SearchResultCategoryListRequestArgs(string searchKeyword)
        {
            _searchKeyword = searchKeyword;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // The query key is "keyword" even though the property is named SearchKeyword. The text
            // is URL encoded.
            string append = string.Format("{0}&{1}={2}", args, "keyword", System.Uri.EscapeDataString(_searchKeyword ?? string.Empty));
            return base.GenerateArgumentStrings(append);
        }
    }
}
