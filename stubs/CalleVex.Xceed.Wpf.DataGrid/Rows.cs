// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the element of a
// data row (a list item, selectable), the header of a group of rows and the panel of a row's cells; plain WPF elements.
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid
{
    public class DataRow : ListBoxItem
    {
    }

    public class GroupHeaderControl : ContentControl
    {
    }

    /// <summary>
    /// A group of rows, the content of its header; Items holds the group's rows.
    /// </summary>
    public class Group
    {
        public System.Collections.IList Items { get; } = new System.Collections.ArrayList();
    }

    public class FixedCellPanel : StackPanel
    {
    }
}
