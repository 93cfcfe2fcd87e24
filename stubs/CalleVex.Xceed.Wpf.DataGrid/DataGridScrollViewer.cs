// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the scroll viewer
// around the grid's rows; a plain WPF ScrollViewer.
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid.Views
{
    public class DataGridScrollViewer : ScrollViewer
    {
    }

    public class TableViewScrollViewer : DataGridScrollViewer
    {
    }

    public class ThumbnailViewScrollViewer : DataGridScrollViewer
    {
    }
}
