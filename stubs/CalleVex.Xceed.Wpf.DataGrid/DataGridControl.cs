// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid), which no registry
// serves. Only the types and members the program uses are here; the grid shows its items as a
// plain WPF list box, which keeps the selection.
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
    }
}
