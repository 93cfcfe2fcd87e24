/*
 * An adorner that draws a rubber-band selection rectangle over the adorned element, using a single
 * Polygon as its only visual child. The caller passes the drag start point and current point to
 * UpdateLocation, which rebuilds the four corners and asks the adorner layer to refresh. The
 * measure, arrange and visual-child overrides expose that polygon to layout and rendering.
 */
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;

namespace Kies.UI.Controls
{
    public class TrackingSelectionAdorner : Adorner
    {
        private readonly Polygon selectionRect;

        public TrackingSelectionAdorner(UIElement adornedElement, Brush backgroundBrush, Brush borderBrush, double opacity)
            : base(adornedElement)
        {
            selectionRect = new Polygon();
            selectionRect.Stroke = borderBrush;
            selectionRect.Fill = backgroundBrush;
            selectionRect.Opacity = opacity;
            // Hit testing is turned off so the rectangle does not capture mouse input meant for
            // the elements under the drag.
            selectionRect.IsHitTestVisible = false;
        }

        public Polygon GetSelectionAdorner()
        {
            return selectionRect;
        }

        //selection 움직임
        public void UpdateLocation(Point startPointOfPanel, Point currentPointOfPanel)
        {
            // Corners go start, (start.X, current.Y), current, (current.X, start.Y). For example,
            // start (10,10) and current (50,30) give (10,10), (10,30), (50,30), (50,10), which
            // forms a rectangle for a drag in any direction.
            selectionRect.Points.Clear();
            selectionRect.Points.Add(startPointOfPanel);
            selectionRect.Points.Add(new Point(startPointOfPanel.X, currentPointOfPanel.Y));
            selectionRect.Points.Add(currentPointOfPanel);
            selectionRect.Points.Add(new Point(currentPointOfPanel.X, startPointOfPanel.Y));
            // The refresh is skipped while the adorner has not yet been added to an AdornerLayer.
            AdornerLayer layer = Parent as AdornerLayer;
            if (layer != null)
            {
                layer.Update(AdornedElement);
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            selectionRect.Measure(constraint);
            return selectionRect.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            selectionRect.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            // The index is not checked because VisualChildrenCount reports a single child.
            return selectionRect;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }
    }
}
