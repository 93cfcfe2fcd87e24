/*
 * Holds one table column's title, name, positions, widths and visibility flags as mutable values
 * with no behavior of its own.
 */
namespace CalleVex.Widget.ContentsManager
{
    public class TableColumnHeader
    {
        public string Title { get; set; }
        public string ColumnName;
        public int DefalutPosition;
        public int CurrentPosition;
        public int DefaultWidth;
        public int MinWidth;
        public bool IsGroupingSupported;
        public bool IsDefault;
        public bool IsChecked { get; set; }
        public bool TitleVisibility;
        public bool Visible;
    }
}
