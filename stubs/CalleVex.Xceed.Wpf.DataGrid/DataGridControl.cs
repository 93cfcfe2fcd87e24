// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid), which no registry
// serves. Only the types and members the program uses are here; the grid shows its items as a
// plain WPF ItemsControl.
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// The grid control: an ItemsControl over the grid's items.
    /// </summary>
    public class DataGridControl : ItemsControl
    {
    }
}
