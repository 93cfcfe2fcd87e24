namespace CalleVex.Widget.AStore.Controllers.Commons
{
    /// <summary>
    /// Item of LineMapControl. This item is only for search result category.
    /// </summary>
    /// <remarks>Used only on Search Result Page</remarks>
    public sealed class AStoreSearchResultListLineMapItem : AStoreLineMapItem
    {        
        /// <summary>
        /// Unlike the category items, the title is passed in apart from the arguments, so the two
        /// can differ.
        /// </summary>
        private AStoreSearchResultListRequestArgs _searchResultArgs;

        /// <summary>
        /// Gets the search result arguments.
        /// </summary>
        public AStoreSearchResultListRequestArgs SearchResultArgs
        {
            get { return this._searchResultArgs; }
        }

        /// <summary>
        /// Creates a new instance of AStoreSearchResultListLineMapItem.
        /// </summary>
        /// <param name="pageViewName"></param>
        /// <param name="lineMapTitle"></param>
        /// <param name="searchResultArgs"></param>
        public AStoreSearchResultListLineMapItem(PageName pageViewName, string lineMapTitle, AStoreSearchResultListRequestArgs searchResultArgs)
            : this(pageViewName, lineMapTitle, searchResultArgs, false)
        {        
        }

        /// <summary>
        /// Creates a new instance of AStoreSearchResultListLineMapItem.
        /// </summary>
        /// <param name="pageViewName"></param>
        /// <param name="lineMapTitle"></param>
        /// <param name="searchResultArgs"></param>
        /// <param name="isLastItem"></param>
        public AStoreSearchResultListLineMapItem(PageName pageViewName, string lineMapTitle, AStoreSearchResultListRequestArgs searchResultArgs, bool isLastItem)
            : base(pageViewName, lineMapTitle, isLastItem)
        {
            // Stored as given; a null value is accepted.
            this._searchResultArgs = searchResultArgs;
        }
    }
}
