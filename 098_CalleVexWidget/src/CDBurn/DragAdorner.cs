using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using CalleVex.UI.Common;

namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    /// Shows a picture of the dragged rows above the list, at the offsets the drag sets.
    /// </summary>
    public class DragAdorner : DropPreviewAdorner
    {
        public DragAdorner(UIElement adornedElement, Size size, Brush brush)
            : base(new Rectangle { Width = size.Width, Height = size.Height, Fill = brush }, adornedElement)
        {
        }

        public void SetOffsets(double left, double top)
        {
            Left = left;
            Top = top;
        }
    }
}
