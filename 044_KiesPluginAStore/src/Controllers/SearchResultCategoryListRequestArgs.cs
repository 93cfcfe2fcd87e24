/*
 * Arguments for the category list of a search result. The search keyword is sent as keyword, along
 * with the device id handled by the base.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public partial class SearchResultCategoryListRequestArgs : AStoreDeviceInfoRequstArgs
    {
        #region Private Field
        private string _searchKeyword;
        #endregion

        #region Property
        public string SearchKeyword
        {
            get { return _searchKeyword; }
            set { _searchKeyword = value; }
        }
        #endregion

        public SearchResultCategoryListRequestArgs(string searchKeyword)
        {
            _searchKeyword = searchKeyword;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // EscapeDataString throws on null, so it gets an empty string instead. For example,
            // "red car" becomes "keyword=red%20car".
            string requestUri = string.Format("{0}&{1}={2}", args, "keyword", System.Uri.EscapeDataString(_searchKeyword ?? string.Empty));

            return base.GenerateArgumentStrings(requestUri);
        }
    }
}
