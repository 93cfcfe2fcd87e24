
/*
 * Wraps search-result list request arguments as a line-map entry. Unlike the category entries, the
 * title is supplied by the caller rather than taken from the arguments.
 */
namespace Kies.Plugin.AStore.Controllers.Commons
{
    public sealed class AStoreSearchResultListLineMapItem : AStoreLineMapItem
    {
        private AStoreSearchResultListRequestArgs _searchResultArgs;

        public AStoreSearchResultListRequestArgs SearchResultArgs
        {
            get { return _searchResultArgs; }
        }

        /// <summary>
        /// Shorthand that marks the entry as not the last item.
        /// </summary>
        public AStoreSearchResultListLineMapItem(PageName pageViewName, string lineMapTitle, AStoreSearchResultListRequestArgs searchResultArgs)
            : this(pageViewName, lineMapTitle, searchResultArgs, false)
        { }

        /// <summary>
        /// searchResultArgs is only stored and not dereferenced here, so a null value is accepted.
        /// </summary>
        public AStoreSearchResultListLineMapItem(PageName pageViewName, string lineMapTitle, AStoreSearchResultListRequestArgs searchResultArgs, bool isLastItem)
            : base(pageViewName, lineMapTitle, isLastItem)
        {
            this._searchResultArgs = searchResultArgs;
        }
    }
}
