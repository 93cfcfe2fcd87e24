/*
 * Immutable pair of a sorting code and its display text. ToString returns the display text, so a
 * list control without a template shows that text while SortingCode carries the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// Store 리스트 정렬 형식을 지니는 Class
    /// </summary>
    public sealed class AStoreListSortingType
    {
        private string _sortingCode = string.Empty;
        private string _sortingString = string.Empty;
        public string SortingCode
        {
            get
            {
                return _sortingCode;
            }
        }

        public string SortingString
        {
            get
            {
                return _sortingString;
            }
        }

        /// <summary>
        /// Stores both arguments as given; a null argument replaces the empty-string defaults.
        /// </summary>
        public AStoreListSortingType(string sortingCode, string sortingString)
        {
            this._sortingCode = sortingCode;
            this._sortingString = sortingString;
        }

        public override string ToString()
        {
            return _sortingString;
        }
    }
}
