/*
 * Holds a list view's sort state: a comparer fixed at construction, plus the last clicked column
 * header and the last sort direction, both of which can be changed afterwards.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace StoreUI_ko_KR.ListViewControl
{
    public class ListViewSortItem
    {
        public ListViewSortItem(IListViewCustomComparer comparer, GridViewColumnHeader lastColumnHeaderClicked, ListSortDirection lastSortDirection)
        {
            this.Comparer = comparer;
            this.LastColumnHeaderClicked = lastColumnHeaderClicked;
            this.LastSortDirection = lastSortDirection;
        }

        public IListViewCustomComparer Comparer { get; private set; }
        public GridViewColumnHeader LastColumnHeaderClicked { get; set; }
        public ListSortDirection LastSortDirection { get; set; }
    }
}
