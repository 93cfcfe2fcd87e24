/*
 * Draws a semi-transparent copy of a drag feedback element in the adorner layer over a target
 * element. It moves the copy through the layer's transform instead of re-laying it out. Setting
 * Left or Top asks the layer to update, the layer then calls GetDesiredTransform, and that method
 * appends a translation by those values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Shows the drag preview of a drag and drop over the adorned element, at Left/Top of it.
    /// </summary>
    public class DropPreviewAdorner : Adorner
    {
        private readonly ContentPresenter _presenter;
        private double _left;
        private double _top;

        public DropPreviewAdorner(UIElement feedbackUI, UIElement adornedElt)
            : base(adornedElt)
        {
            _presenter = new ContentPresenter { Content = feedbackUI, Opacity = 0.7 };
            // Not hit-testable, so the preview under the pointer does not take the drag-over and
            // drop events meant for the elements beneath it.
            IsHitTestVisible = false;
        }

        public double Left
        {
            get { return _left; }
            set { _left = value; UpdatePosition(); }
        }

        public double Top
        {
            get { return _top; }
            set { _top = value; UpdatePosition(); }
        }

        private void UpdatePosition()
        {
            // Until the adorner is added to a layer, Parent is not an AdornerLayer; the new value
            // is kept and used at the next layout.
            AdornerLayer layer = Parent as AdornerLayer;
            if (layer != null)
                layer.Update(AdornedElement);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _presenter.Measure(constraint);
            return _presenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _presenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        /// <summary>
        /// There is only one child, the presenter, so the index is not checked.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _presenter;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The transform is rebuilt on each call, so every layer update places the preview at
            // the latest Left and Top.
            result.Children.Add(new TranslateTransform(_left, _top));
            return result;
        }
    }
}
