/*
 * Holds a Widget3D together with its earlier size and position and its size limits, as plain
 * settable values with no logic.
 */
namespace CalleVex.UI.Common
{
    public class SkewedWidgetInfo
    {
        public double WidgetOldWidth { get; set; }
        public double WidgetOldHeight { get; set; }
        public double WidgetOldLeft { get; set; }
        public double WidgetOldTop { get; set; }
        public double WidgetMaxWidth { get; set; }
        public double WidgetMaxHeight { get; set; }
        public double WidgetMinWidth { get; set; }
        public double WidgetMinHeight { get; set; }

        public UI.Controls.Widget3D Widget { get; set; }
    }
}
