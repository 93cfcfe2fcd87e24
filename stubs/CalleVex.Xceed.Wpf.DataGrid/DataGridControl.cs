// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid), which no registry
// serves. Only the types and members the program uses are here; the grid shows its items as a
// plain WPF list box, which keeps the selection; its rows are DataRow elements.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// The grid control: a list over the grid's items; SelectedItems holds the rows chosen.
    /// </summary>
    public class DataGridControl : ListBox
    {
        public DataGridControl()
        {
            SelectionMode = SelectionMode.Extended;
        }

        /// <summary>
        /// The view that lays out the rows; a table until another is set.
        /// </summary>
        public Views.ViewBase View { get; set; } = new Views.TableView();

        /// <summary>
        /// The grid's columns; a column that is sorted tells it by its SortDirection, and a column
        /// is found by the field it shows.
        /// </summary>
        public ColumnCollection Columns { get; } = new ColumnCollection();

        /// <summary>
        /// The shown columns, in the order of their VisiblePosition.
        /// </summary>
        public System.Collections.Generic.IList<Column> VisibleColumns
        {
            get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(Columns, c => c.Visible), c => c.VisiblePosition)); }
        }

        public bool AutoCreateColumns { get; set; }

        public bool ReadOnly { get; set; }

        public NavigationBehavior NavigationBehavior { get; set; }

        /// <summary>
        /// Scrolls the row of an item into sight.
        /// </summary>
        public void BringItemIntoView(object item)
        {
            ScrollIntoView(item);
        }

        /// <summary>
        /// The item that has the grid's focus (the current row).
        /// </summary>
        public object CurrentItem { get; set; }

        /// <summary>
        /// The row element of an item, or null while its row is not made.
        /// </summary>
        public DependencyObject GetContainerFromItem(object item)
        {
            return ItemContainerGenerator.ContainerFromItem(item);
        }

        /// <summary>
        /// The item that a row element shows, or DependencyProperty.UnsetValue for another element.
        /// </summary>
        public object GetItemFromContainer(DependencyObject container)
        {
            return ItemContainerGenerator.ItemFromContainer(container);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataRow();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DataRow;
        }
    }
}
