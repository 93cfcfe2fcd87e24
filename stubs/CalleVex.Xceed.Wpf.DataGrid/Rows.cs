// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the element of a
// data row, the header of a group of rows and the panel of a row's cells, the column header row
// and cell, a column and a group of rows; plain WPF elements and data.
using System.Collections.Generic;
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// The element of one row; a list box item, so that a click selects it.
    /// </summary>
    public class DataRow : ListBoxItem
    {
    }

    public class ColumnManagerRow : ContentControl
    {
    }

    public class ColumnManagerCell : ContentControl
    {
    }

    /// <summary>
    /// The element of one cell of a data row.
    /// </summary>
    public class DataCell : ContentControl
    {
    }

    public enum SortDirection
    {
        None,
        Ascending,
        Descending
    }

    public enum ColumnStretchMode
    {
        None,
        All,
        First,
        Last
    }

    public enum NavigationBehavior
    {
        None,
        RowOnly,
        CellOnly,
        RowOrCell
    }

    public class Column
    {
        public SortDirection SortDirection { get; set; }

        /// <summary>
        /// The name of the item's field that the column shows.
        /// </summary>
        public string FieldName { get; set; }

        public bool Visible { get; set; } = true;

        public bool IsShowColumn { get; set; } = true;

        public System.Windows.DataTemplate CellContentTemplate { get; set; }
    }

    /// <summary>
    /// The grid's columns, also found by the name of their field.
    /// </summary>
    public class ColumnCollection : System.Collections.ObjectModel.ObservableCollection<Column>
    {
        public Column this[string fieldName]
        {
            get
            {
                foreach (Column column in this)
                {
                    if (column.FieldName == fieldName) return column;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// A group of rows, as a group header shows it.
    /// </summary>
    public class Group
    {
        public IList<object> Items { get; } = new List<object>();
    }

    public class GroupHeaderControl : ContentControl
    {
    }

    public class FixedCellPanel : StackPanel
    {
    }
}
