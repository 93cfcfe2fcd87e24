// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the element of a
// data row, the header of a group of rows and the panel of a row's cells, the column header row
// and cell and a group of rows; plain WPF elements and data.
using System.Collections.Generic;
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// The element of one row; a list box item, so that a click selects it.
    /// </summary>
    public class DataRow : ListBoxItem
    {
        /// <summary>
        /// The row's cells, also found by the field name of their column.
        /// </summary>
        public CellCollection Cells { get; } = new CellCollection();
    }

    public class CellCollection : System.Collections.ObjectModel.Collection<DataCell>
    {
        public DataCell this[string fieldName]
        {
            get
            {
                foreach (DataCell cell in this)
                {
                    if (cell.FieldName == fieldName) return cell;
                }
                return null;
            }
        }
    }

    public class ColumnManagerRow : ContentControl
    {
    }

    public class ColumnManagerCell : ContentControl
    {
        public string FieldName { get; set; }
    }

    /// <summary>
    /// The element of one cell of a data row.
    /// </summary>
    public class DataCell : ContentControl
    {
        public string FieldName { get; set; }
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

    /// <summary>
    /// A group of rows, as a group header shows it.
    /// </summary>
    public class Group
    {
        /// <summary>
        /// The value of the grouped field that the group's rows share.
        /// </summary>
        public object Value { get; set; }

        public IList<object> Items { get; } = new List<object>();
    }

    public class GroupHeaderControl : ContentControl
    {
        public Group Group { get; set; }
    }

    public class FixedCellPanel : StackPanel
    {
    }
}
