// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the scroll viewer
// that the card views place around their items; a plain WPF ScrollViewer.
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid.Views
{
    public class CardViewScrollViewer : ScrollViewer
    {
    }
}
