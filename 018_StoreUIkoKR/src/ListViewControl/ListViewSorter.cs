/*
 * Click-to-sort for ListView columns. The CustomListViewSorter attached property holds the name of
 * a comparer type. Setting it registers the list by Name in a static table and adds a click
 * handler. A header click toggles the direction for that column and sorts with the comparer or
 * with a SortDescription. It then swaps the header styles to show the new direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace StoreUI_ko_KR.ListViewControl
{
    public static class ListViewSorter
    {
        /// <summary>
        /// Keyed by ListView.Name. Each registration clears the table first, so only the most
        /// recently registered list responds to header clicks.
        /// </summary>
        private static Dictionary<string, ListViewSortItem> _listViewDefinitions = new Dictionary<string, ListViewSortItem>();

        public static readonly DependencyProperty CustomListViewSorterProperty = DependencyProperty.RegisterAttached(
            "CustomListViewSorter", 
            typeof(string), 
            typeof(ListViewSorter), 
            new FrameworkPropertyMetadata("", OnRegisterSortableGrid));

        public static string GetCustomListViewSorter(DependencyObject obj)
        {
            return (string)obj.GetValue(CustomListViewSorterProperty);
        }

        public static void SetCustomListViewSorter(DependencyObject obj, string value)
        {
            obj.SetValue(CustomListViewSorterProperty, value);
        }

        /// <summary>
        /// Exits without doing anything at any failed check: not a ListView, not registered, the
        /// click did not come from a header, the view is not a ListCollectionView, the column is
        /// not a SortGridViewColumn, or it has no SortPropertyName.
        /// </summary>
        public static void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            ListView listView = sender as ListView;

            // Nothing to sort.
            if (listView == null) return;
            
            ListViewSortItem listViewSortItem = _listViewDefinitions.ContainsKey(listView.Name) ? _listViewDefinitions[listView.Name] : null;
            if (listViewSortItem == null) return;
            
            // User didn't clicked on the GridViewColumnHeader
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked == null) return;

            // Rebuild the SortDescription.
            ListCollectionView view = CollectionViewSource.GetDefaultView(listView.ItemsSource) as ListCollectionView;
            if (view == null) return;

            ListSortDirection direction = GetSortingDirection(headerClicked, listViewSortItem);
            if (headerClicked.Column is SortGridViewColumn == false) return;
            string sortPropertyName = (headerClicked.Column as SortGridViewColumn).SortPropertyName;
            
            if (string.IsNullOrEmpty(sortPropertyName)) return;

            // Sorting
            if (listViewSortItem.Comparer != null)
            {
                listViewSortItem.Comparer.SortBy = sortPropertyName;
                listViewSortItem.Comparer.SortDirection = direction;
                // The shared comparer is given the property and direction, then assigned as
                // CustomSort. Refresh re-runs the sort.
                view.CustomSort = listViewSortItem.Comparer;
                listView.Items.Refresh();
            }
            else
            {
                listView.Items.SortDescriptions.Clear();
                // With no comparer, the header text is used as the sort property path.
                listView.Items.SortDescriptions.Add(new SortDescription(headerClicked.Column.Header.ToString(), direction));
                listView.Items.Refresh();
            }

            // Resetting header color.
            if (listViewSortItem.LastColumnHeaderClicked != null)
                listViewSortItem.LastColumnHeaderClicked.Column.HeaderContainerStyle = listView.TryFindResource("ListViewGridViewColumnHeader") as Style;

            // Setting header color.
            switch (direction)
            {
                case ListSortDirection.Ascending:
                    headerClicked.Column.HeaderContainerStyle = listView.TryFindResource("ListViewGridViewColumnHeaderAscending") as Style;
                    break;
                case ListSortDirection.Descending:
                    headerClicked.Column.HeaderContainerStyle = listView.TryFindResource("ListViewGridViewColumnHeaderDescending") as Style;
                    break;
            }

            listViewSortItem.LastColumnHeaderClicked = headerClicked;
            listViewSortItem.LastSortDirection = direction;
        }

        /// <summary>
        /// A different header always starts Ascending, and the same header flips. Example: clicking
        /// Name gives Ascending, Name again gives Descending, then Date gives Ascending.
        /// </summary>
        private static ListSortDirection GetSortingDirection(GridViewColumnHeader headerClicked, ListViewSortItem listViewSortItem)
        {
            return (headerClicked != listViewSortItem.LastColumnHeaderClicked) 
                ? ListSortDirection.Ascending : ((listViewSortItem.LastSortDirection == ListSortDirection.Ascending) 
                ? ListSortDirection.Descending : ListSortDirection.Ascending);
        }

        /// <summary>
        /// Reads the default value of IsInDesignModeProperty to skip registration when running in a
        /// designer.
        /// </summary>
        private static void OnRegisterSortableGrid(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Design Mode나 Designer에서는 동작하지 않게 수정
            if((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                return;

            ListView listView = obj as ListView;
            if (listView != null)
            {
                _listViewDefinitions.Clear();

                // The attached string is resolved with Type.GetType and instantiated. If the
                // instance is not an IListViewCustomComparer, the cast yields null and clicks fall
                // back to SortDescriptions.
                _listViewDefinitions.Add(
                    listView.Name, 
                    new ListViewSortItem(
                        Activator.CreateInstance(Type.GetType(GetCustomListViewSorter(obj))) as IListViewCustomComparer,
                        null, 
                        ListSortDirection.Ascending));

                // GridViewColumnHeader derives from ButtonBase, so header clicks bubble to the
                // list as ButtonBase.ClickEvent.
                listView.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClickedHandler));
            }
        }
    }
}
