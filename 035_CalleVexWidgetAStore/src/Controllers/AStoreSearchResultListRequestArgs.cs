/*
 * Builds the search queries. The result list request adds a keyword and an optional category to
 * the product list pairs. The category list request adds a keyword to the optional deviceId pair.
 * The keyword is always percent-encoded, and a null keyword is sent as empty.
 */
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreSearchResultListRequestArgs : AStoreProductListRequestArgs
    {
        private bool _isReload;
        private string _searchKeyword;
        private string _categoryId;

        public string SearchKeyword
        {
            get { return _searchKeyword; }
            set { _searchKeyword = value; }
        }

        public string CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        public bool IsReload
        {
            get { return _isReload; }
            set { _isReload = value; }
        }

        /// <summary>
        /// Passes sortby "06" to the product list constructor, so the paging defaults are perPage
        /// 45, pageNo 1 and status 01. CategoryId stays null and IsReload stays false.
        /// </summary>
        public AStoreSearchResultListRequestArgs(string searchKeyword)
            : base("06")   
        {
            _searchKeyword = searchKeyword;            
        }

        public AStoreSearchResultListRequestArgs(string searchKeyword, string pageNo, string status, string sortby)
          : base(pageNo, status, sortby)
        {
            _searchKeyword = searchKeyword;
        }

        /// <summary>
        /// Only this constructor sets IsReload to true. The others leave it false unless the
        /// property is set later.
        /// </summary>
        public AStoreSearchResultListRequestArgs(string searchKeyword, string categoryId, string pageNo, string status, string sortby)
            : base(pageNo, status, sortby)
        {
            _searchKeyword = searchKeyword;
            _categoryId = categoryId;
            _isReload = true;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            string resultString = string.Empty;
            // categoryId is sent only when it is non-empty. keyword is always sent,
            // URL-encoded.
            if (string.IsNullOrEmpty(_categoryId))
            {
                // Keyword "red car" gives "&keyword=red%20car", and the base then adds the paging
                // pairs, so with default paging and no deviceId the query is
                // "?keyword=red%20car&perPage=45&pageNo=1&status=01&sortby=06".
                resultString = string.Format("{0}&{1}={2}", args, "keyword", System.Uri.EscapeDataString(_searchKeyword ?? string.Empty));
            }
            else
            {
                // The categoryId value is inserted as given, without encoding, after the encoded
                // keyword.
                resultString = string.Format("{0}&{1}={2}&{3}={4}", args, "keyword", System.Uri.EscapeDataString(_searchKeyword ?? string.Empty), "categoryId", _categoryId);
            }


            return base.GenerateArgumentStrings(resultString);
        }
    }

    public class SearchResultCategoryListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        private string _searchKeyword;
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
            string resultString = string.Empty;
 
                // A null or empty keyword gives "&keyword=", so the query always has the keyword
                // pair, followed by the deviceId pair only when one is set.
                resultString = string.Format("{0}&{1}={2}", args, "keyword", System.Uri.EscapeDataString(_searchKeyword ?? string.Empty));

            return base.GenerateArgumentStrings(resultString);
        }
    }
}
