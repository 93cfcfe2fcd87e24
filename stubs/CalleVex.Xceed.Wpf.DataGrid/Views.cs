// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the grid's views.
// Callers only tell the views apart by their type; none draws anything of its own.
namespace Xceed.Wpf.DataGrid.Views
{
    public abstract class ViewBase
    {
        public Theme Theme { get; set; }

        public bool UseDefaultHeadersFooters { get; set; } = true;
    }

    public class TableView : ViewBase
    {
        public bool ShowRowSelectorPane { get; set; } = true;

        public bool ShowFixedColumnSplitter { get; set; } = true;

        public ColumnStretchMode ColumnStretchMode { get; set; }
    }

    public class ThumbnailView : ViewBase
    {
        public bool AllowCardResize { get; set; }

        public double CardWidth { get; set; }

        public double CardHeight { get; set; }
    }

    public abstract class Theme
    {
    }

    public class AeroNormalColorTheme : Theme
    {
    }

    public class CardflowView3D : ViewBase
    {
    }

    public class CompactCardView : ViewBase
    {
    }
}
