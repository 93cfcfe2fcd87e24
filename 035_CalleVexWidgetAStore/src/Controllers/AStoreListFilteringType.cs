/*
 * Pairs a filtering code with its display text, both fixed at construction. ToString returns the
 * display text, so anything that shows the object through ToString shows that text, while code
 * reads FilteringCode.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreListFilteringType
    {
        private string _filteringCode;
        public string FilteringCode
        {
            get { return _filteringCode; }
        }

        private string _filteringString;
        public string FilteringString
        {
            get { return _filteringString; }
        }

        public AStoreListFilteringType(string filteringCode, string filteringString)
        {
            _filteringCode = filteringCode;
            _filteringString = filteringString;
        }

        public override string ToString()
        {
            return _filteringString;
        }
    }
}
