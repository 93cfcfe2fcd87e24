/*
 * Lays children out as a vertical accordion. Children before the fill child stack downward from
 * the top at their desired heights, children after it stack upward from the bottom, and the fill
 * child takes the height left between them. MeasureOverride and ArrangeOverride walk the children
 * in the same order and must agree on the fill index. That index is ChildToFill's position, or the
 * last child when ChildToFill is null.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public class AStoreAccordianPanel : Panel
    {

        /// <summary>
        /// When set to an element that is not one of the panel's children, IndexOf gives -1 and
        /// neither pass measures or arranges anything.
        /// </summary>
        public UIElement ChildToFill
        {
            get { return (UIElement)GetValue(ChildToFillProperty); }
            set { SetValue(ChildToFillProperty, value); }
        }
        /// <summary>
        /// AffectsMeasure makes a change remeasure the panel, which is then followed by a new
        /// arrange.
        /// </summary>
        public static readonly DependencyProperty ChildToFillProperty =
            DependencyProperty.Register("ChildToFill", typeof(UIElement), typeof(AStoreAccordianPanel),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var children = InternalChildren;
            var count = children.Count;
            // With no children and no ChildToFill, count - 1 is -1 and the layout is skipped.
            var fillIndex = ChildToFill == null ? count - 1 : children.IndexOf(ChildToFill);
            var y = 0d;
            var lastRect = new Rect(0, 0, arrangeSize.Width, arrangeSize.Height);
            if (fillIndex != -1)
            {
                for (int i = 0; i < fillIndex + 1; i++)
                {
                    var child = children[i];
                    if (child != null) {
                        var size = child.DesiredSize;
                        // Only the fill child keeps this rect's full remaining height; top
                        // children have it cut to their desired height below.
                        var rect = new Rect(0, y, System.Math.Max(0, arrangeSize.Width), System.Math.Max(0, arrangeSize.Height - y));
                        if (i < fillIndex)
                        {
                            rect.Height = size.Height;
                            y += size.Height;
                            child.Arrange(rect);
                        }
                        else
                        {
                            lastRect = rect;
                        }
                    }
                }

                y = 0;
                // Walks backward so the last child sits at the bottom edge. Example: height 300
                // with children A(50), fill B and C(40): A goes to y 0, C to y 260, and B gets y
                // 50 with height 250 - 40 = 210.
                for (int i = count - 1; i > fillIndex; i--)
                {
                    var child = children[i];
                    if (child != null)
                    {
                        var size = child.DesiredSize;
                        var rect = new Rect(0, arrangeSize.Height - y - size.Height, System.Math.Max(0, arrangeSize.Width), System.Math.Max(0, size.Height));
                        child.Arrange(rect);
                        y += size.Height;
                    }
                }
                lastRect.Height -= y;
                // The fill child is arranged last because its height depends on both stacks.
                InternalChildren[fillIndex].Arrange(lastRect);
            }
            return arrangeSize;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var children = InternalChildren;
            var count = children.Count;
            var fillIndex = ChildToFill == null ? count - 1 : children.IndexOf(ChildToFill);
            var y = 0d;
            var lastRect = new Rect(0, 0, constraint.Width, constraint.Height);
            if (fillIndex != -1)
            {
                for (int i = 0; i < fillIndex + 1; i++)
                {
                    var child = children[i];
                    if (child != null)
                    {
                        // Each top child is measured against the height left below the previous
                        // ones before its DesiredSize is read.
                        var rect = new Rect(0, y, System.Math.Max(0, constraint.Width), System.Math.Max(0, constraint.Height - y));
                        if (i < fillIndex)
                        {
                            child.Measure(new Size(rect.Width, rect.Height));
                            y += child.DesiredSize.Height;
                        }
                        else
                        {
                            lastRect = rect;
                        }
                    }
                }

                y = 0;
                for (int i = count - 1; i > fillIndex; i--)
                {
                    var child = children[i];
                    if (child != null)
                    {
                        // Each bottom child may use the fill area's height minus the bottom
                        // children already measured; only the rect's size is passed to Measure.
                        var rect = new Rect(0, constraint.Height - y, System.Math.Max(0, constraint.Width), System.Math.Max(0, lastRect.Height - y));
                        child.Measure(new Size(rect.Width, rect.Height));
                        y += child.DesiredSize.Height;
                    }
                }
                lastRect.Height -= y;


                // Measured last so it is offered only the leftover height, 210 in the example
                // above.
                InternalChildren[fillIndex].Measure(new Size(lastRect.Width, lastRect.Height));
            }
            // Reports the full constraint as the panel's size; an infinite dimension is replaced
            // by the extent of the children.
            var desired = constraint;
            if (double.IsInfinity(desired.Width) || double.IsInfinity(desired.Height))
            {
                var width = 0d;
                var height = 0d;
                // Example with infinite height: children with desired heights 50, 100 and 40 give
                // a reported height of 190, and the width is the widest desired width.
                foreach (UIElement child in children)
                {
                    if (child != null)
                    {
                        width = System.Math.Max(width, child.DesiredSize.Width);
                        height += child.DesiredSize.Height;
                    }
                }
                if (double.IsInfinity(desired.Width)) desired.Width = width;
                if (double.IsInfinity(desired.Height)) desired.Height = height;
            }
            return desired;
        }
    }
}
