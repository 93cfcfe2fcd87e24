/*
 * Immutable pair of a filtering code and its display text. ToString returns the display text, so a
 * list control without a template shows that text while FilteringCode carries the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// Store 리스트 필터링 형식을 지니는 Class
    /// </summary>
    public sealed class AStoreListFilteringType
    {
        private string _filteringCode = string.Empty;
        private string _filteringString = string.Empty;
        public string FilteringCode
        {
            get
            {
                return _filteringCode;
            }
        }

        public string FilteringString
        {
            get
            {
                return _filteringString;
            }
        }

        /// <summary>
        /// Stores both arguments as given; a null argument replaces the empty-string defaults.
        /// </summary>
        public AStoreListFilteringType(string filteringCode, string filteringString)
        {
            this._filteringCode = filteringCode;
            this._filteringString = filteringString;
        }

        public override string ToString()
        {
            return _filteringString;
        }
    }
}
