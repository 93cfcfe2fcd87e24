/*
 * Pairs a sorting code with its display text, both fixed at construction. ToString returns the
 * display text, so anything that shows the object through ToString shows that text, while code
 * reads SortingCode.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreListSortingType
    {
        private string _sortingCode;
        public string SortingCode
        {
            get { return _sortingCode; }
        }

        private string _sortingString;
        public string SortingString
        {
            get { return _sortingString; }
        }

        public AStoreListSortingType(string sortingCode, string sortingString)
        {
            _sortingCode = sortingCode;
            _sortingString = sortingString;
        }

        public override string ToString()
        {
            return _sortingString;
        }
    }
}
