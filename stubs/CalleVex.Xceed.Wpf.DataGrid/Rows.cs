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
    }

    public class ColumnManagerRow : ContentControl
    {
    }

    public class ColumnManagerCell : ContentControl
    {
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
