// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the grid's views.
// Callers only tell the views apart by their type; none draws anything of its own.
namespace Xceed.Wpf.DataGrid.Views
{
    public abstract class ViewBase
    {
        public Theme Theme { get; set; }

        public bool UseDefaultHeadersFooters { get; set; } = true;

        /// <summary>
        /// The templates of the rows fixed above the data rows (the column headers).
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<System.Windows.DataTemplate> FixedHeaders { get; } = new System.Collections.ObjectModel.ObservableCollection<System.Windows.DataTemplate>();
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
