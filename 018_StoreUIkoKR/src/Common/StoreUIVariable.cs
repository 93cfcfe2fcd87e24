/*
 * Process-wide static storage for a search category, held as any object, and a search keyword,
 * both readable and writable from anywhere.
 */
using System.Windows;
using System.Windows.Controls;

namespace StoreUI_ko_KR.Common
{
    public static class StoreUIVariable
    {
        static object _searchCategory;
        public static object SearchCategory
        {
            get { return _searchCategory; }
            set { _searchCategory = value; }
        }
        static string _searchKeyword;
        public static string SearchKeyword
        {
            get { return _searchKeyword; }
            set { _searchKeyword = value; }
        }
    }
}
