/*
 * Lays out one child inside a speech balloon and paints the balloon behind it. Measure and arrange
 * both reserve the TailHeight strip at the top, plus padding of 6 on each side and 4 above and
 * below the child. OnRender fills the area under that strip with a rounded box and draws a
 * triangular tail up into the strip.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Draws a speech balloon (a rounded box with a tail at its top left) behind its child.
    /// </summary>
    public class BalloonDecorator : Decorator
    {
        private const double TailHeight = 8;

        public Brush Background { get; set; } = Brushes.LightYellow;

        public Brush BorderBrush { get; set; } = Brushes.Gray;

        protected override Size MeasureOverride(Size constraint)
        {
            Size size = new Size();
            if (Child != null)
            {
                // An infinite height is passed on unchanged. A finite height loses the tail strip,
                // clamped at 0 so the child is never offered a negative height.
                Child.Measure(new Size(constraint.Width, double.IsInfinity(constraint.Height) ? constraint.Height : System.Math.Max(0, constraint.Height - TailHeight)));
                size = Child.DesiredSize;
            }
            // Example: a child wanting 100×20 makes the balloon ask for 112×36, which is 12 for
            // the side padding, 8 for top and bottom padding and 8 for the tail.
            return new Size(size.Width + 12, size.Height + 8 + TailHeight);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            if (Child != null)
                Child.Arrange(new Rect(6, TailHeight + 4, System.Math.Max(0, arrangeSize.Width - 12), System.Math.Max(0, arrangeSize.Height - TailHeight - 8)));
            return arrangeSize;
        }

        protected override void OnRender(DrawingContext dc)
        {
            Rect box = new Rect(0, TailHeight, RenderSize.Width, System.Math.Max(0, RenderSize.Height - TailHeight));
            Pen pen = new Pen(BorderBrush, 1);
            dc.DrawRoundedRectangle(Background, pen, box, 4, 4);
            StreamGeometry tail = new StreamGeometry();
            using (StreamGeometryContext ctx = tail.Open())
            {
                // The figure is left open, so the two stroked lines form only the tail's sides and
                // no line is drawn along its base across the box's top edge.
                ctx.BeginFigure(new Point(10, TailHeight), true, false);
                ctx.LineTo(new Point(14, 0), true, false);
                ctx.LineTo(new Point(20, TailHeight), true, false);
            }
            dc.DrawGeometry(Background, pen, tail);
        }
    }
}
