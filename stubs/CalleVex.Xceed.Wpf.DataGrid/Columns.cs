// Stand-in for the Xceed WPF data grid (assembly CalleVex.Xceed.Wpf.DataGrid): the grid's columns,
// found by the field they show; each keeps its place, width and sort direction.
using System.Collections.ObjectModel;

namespace Xceed.Wpf.DataGrid
{
    public enum SortDirection
    {
        None,
        Ascending,
        Descending
    }

    public class Column
    {
        public string FieldName { get; set; }
        public object Title { get; set; }
        public int VisiblePosition { get; set; }
        public double Width { get; set; } = double.NaN;
        public SortDirection SortDirection { get; set; }
        public bool Visible { get; set; } = true;
        public bool IsShowColumn { get; set; } = true;
        public double MinWidth { get; set; }
        public double MaxWidth { get; set; } = double.PositiveInfinity;
        public System.Windows.DataTemplate CellContentTemplate { get; set; }
    }

    public class ColumnCollection : ObservableCollection<Column>
    {
        /// <summary>
        /// The column that shows the named field, or null.
        /// </summary>
        public Column this[string fieldName]
        {
            get
            {
                foreach (Column column in this)
                {
                    if (column.FieldName == fieldName)
                    {
                        return column;
                    }
                }
                return null;
            }
        }
    }
}
