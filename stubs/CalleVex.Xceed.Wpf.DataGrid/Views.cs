// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the grid's views.
// Callers only tell the views apart by their type; none draws anything of its own.
namespace Xceed.Wpf.DataGrid.Views
{
    public abstract class ViewBase
    {
    }

    public class TableView : ViewBase
    {
    }

    public class ThumbnailView : ViewBase
    {
    }

    public class CardflowView3D : ViewBase
    {
    }

    public class CompactCardView : ViewBase
    {
    }
}
