using System.Windows;
using System.Windows.Input;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Whether the program runs right to left (Arabic, Hebrew), and mouse positions as the
    /// mirrored layout shows them.
    /// </summary>
    public static class FlowDirectionManager
    {
        public static bool IsReverse { get; set; }

        public static Point GetPosition(MouseEventArgs e, FrameworkElement element)
        {
            return Mirror(e.GetPosition(element), element);
        }

        public static Point GetPosition(DragEventArgs e, FrameworkElement element)
        {
            return Mirror(e.GetPosition(element), element);
        }

        private static Point Mirror(Point point, FrameworkElement element)
        {
            if (IsReverse && element != null && element.FlowDirection == FlowDirection.RightToLeft)
                point.X = element.ActualWidth - point.X;
            return point;
        }
    }
}
