// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid), which no registry
// serves. Only the types and members the program uses are here; the grid shows its items as a
// plain WPF list box, which keeps the selection.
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
        /// The grid's columns, set in XAML; a column is found by its field name.
        /// </summary>
        public ColumnCollection Columns { get; } = new ColumnCollection();

        /// <summary>
        /// The row that has the keyboard focus in the grid.
        /// </summary>
        public object CurrentItem { get; set; }

        public DependencyObject GetContainerFromItem(object item)
        {
            return ItemContainerGenerator.ContainerFromItem(item);
        }

        public object GetItemFromContainer(DependencyObject container)
        {
            return ItemContainerGenerator.ItemFromContainer(container);
        }

        /// <summary>
        /// Each item is shown in a DataRow.
        /// </summary>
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
