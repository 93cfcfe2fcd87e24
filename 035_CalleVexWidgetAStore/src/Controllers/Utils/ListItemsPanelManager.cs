/*
 * Lays out children left to right in rows that wrap when the next child would pass the available
 * width, and animates each child into its slot. Measure and arrange use the same row-wrapping
 * loop. Arrange places every child at the panel's origin, then moves it to its slot through an
 * animated TranslateTransform. FirstArrange is the only state the two passes share. A change to
 * the visual children sets it, and the next arrange then fades every child in at its final
 * position. Once that arrange finishes, the flag is cleared, and later layout passes slide the
 * children from where they are to their new slots.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    public class ListItemsPanelManager : Panel
    {
        #region member variable
        Random random = new Random();
        #endregion
        #region public variable
        /// <summary>
        /// Set to true by OnVisualChildrenChanged and back to false at the end of ArrangeOverride.
        /// While it is true, ChildAnimation snaps each child to its slot and fades it in instead of
        /// sliding it.
        /// </summary>
        public static readonly DependencyProperty FirstArrangeProperty =
            DependencyProperty.Register("FirstArrange",
                typeof(bool),
                typeof(ListItemsPanelManager),
                new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Duration in seconds of each slide, 0.5 by default. Because the property is registered
        /// with AffectsArrange, changing it triggers a new arrange pass.
        /// </summary>
        public static readonly DependencyProperty AnimationTimeProperty =
            DependencyProperty.Register("AnimationTime",
                typeof(double),
                typeof(ListItemsPanelManager),
                new FrameworkPropertyMetadata(0.5, FrameworkPropertyMetadataOptions.AffectsArrange));
        #endregion

        #region prop.
        public bool FirstArrange
        {
            get { return (bool)GetValue(FirstArrangeProperty); }
            set { SetValue(FirstArrangeProperty, value); }
        }
        public double AnimationTime
        {
            get { return (double)GetValue(AnimationTimeProperty); }
            set { SetValue(AnimationTimeProperty, value); }
        }
        #endregion

        #region Method Override
        /// <summary>
        /// Runs the same wrap loop as ArrangeOverride and reports the total height of all rows. For
        /// example, with width 300 and children of (120×40, 120×50, 120×30), the third child wraps
        /// because 240+120 &gt; 300. The rows are 50 and 30 tall, so the height is 80. A child
        /// wider than the panel still gets a row of its own, because the wrap at X=0 only adds a
        /// zero height.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            double maxHeight = 0;
            Point offset = new Point(0, 0);
            Size desiredSize;
            desiredSize = new Size();

            // Measuring with unlimited space makes each child report its natural size, which the
            // wrap test relies on.
            Size infinite = new Size(Double.PositiveInfinity, Double.PositiveInfinity);

            foreach (UIElement child in Children)
            {
                child.Measure(infinite);

                // The wrap starts a new row below the tallest child of the current row, then
                // resets the row's running height.
                if (offset.X + child.DesiredSize.Width > availableSize.Width)
                {
                    offset.Y += maxHeight;
                    offset.X = 0;
                    maxHeight = 0;
                }
                offset.X += child.DesiredSize.Width;

                if (child.DesiredSize.Height > maxHeight)
                {
                    maxHeight = child.DesiredSize.Height;
                }
            }

            // Adds the height of the last row, which no later wrap would have added.
            offset.Y += maxHeight;

            // With unlimited width no child ever wraps, so offset.X is the sum of all widths.
            // Otherwise the panel takes the whole offered size.
            desiredSize.Width = Double.IsPositiveInfinity(availableSize.Width) ? offset.X : availableSize.Width;
            desiredSize.Height = Double.IsPositiveInfinity(availableSize.Height) ? offset.Y : availableSize.Height;

            return desiredSize;
        }

        /// <summary>
        /// Must repeat the wrap rules of MeasureOverride so the slots match the measured rows.
        /// Every child is arranged at (0,0), and ChildAnimation moves it to its slot through its
        /// render transform.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Children == null || Children.Count == 0)
            {
                return finalSize;
            }

            TranslateTransform element = null;

            double maxHeight = 0;
            Point translatePosition = new Point(0, 0);
            foreach (UIElement child in Children)
            {
                // A child whose RenderTransform is not a TranslateTransform gets a new one, which
                // replaces any transform it already had. The origin is reset to the top-left.
                element = child.RenderTransform as TranslateTransform;

                if (element == null)
                {
                    child.RenderTransformOrigin = new Point(0, 0);
                    element = new TranslateTransform();
                    child.RenderTransform = element;
                }

                if (translatePosition.X + child.DesiredSize.Width > finalSize.Width)
                {
                    translatePosition.Y += maxHeight;
                    translatePosition.X = 0;
                    maxHeight = 0;
                }

                // The child's layout slot stays at the origin, so its visible position comes only
                // from the translate animation.
                child.Arrange(new Rect(0, 0, child.DesiredSize.Width, child.DesiredSize.Height));
                ChildAnimation(child, element, translatePosition);

                translatePosition.X += child.DesiredSize.Width;
                if (child.DesiredSize.Height > maxHeight)
                {
                    maxHeight = child.DesiredSize.Height;
                }

            }
            // Cleared only after all children have been animated, so every child in this pass
            // takes the same branch in ChildAnimation.
            FirstArrange = false;
            return finalSize;
        }

        /// <summary>
        /// A child being added or removed marks the next arrange as a first arrange.
        /// </summary>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            FirstArrange = true;
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }

        #endregion

        #region Method
        /// <summary>
        /// Starts X and Y animations on the child's translate transform toward translatePosition,
        /// in the style chosen by FirstArrange.
        /// </summary>
        private void ChildAnimation(UIElement child, TranslateTransform element, Point translatePosition)
        {
            DoubleAnimation anim1, anim2;

            // These To-only animations start from the transform's current value, so the child
            // slides from its old position to the new one.
            if (FirstArrange == false)
            {
                anim1 = new DoubleAnimation(translatePosition.X, TimeSpan.FromSeconds(AnimationTime));
                anim2 = new DoubleAnimation(translatePosition.Y, TimeSpan.FromSeconds(AnimationTime));
            }
            else
            {
                // When From equals To, the child jumps straight to its slot and holds there. It
                // then fades from opacity 0 to 1 over one second, and every child does so, not
                // only the one just added.
                anim1 = new DoubleAnimation(translatePosition.X, translatePosition.X, TimeSpan.FromSeconds(AnimationTime));
                anim2 = new DoubleAnimation(translatePosition.Y, translatePosition.Y, TimeSpan.FromSeconds(AnimationTime));
                child.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromSeconds(1)));
            }

            // SnapshotAndReplace hands off from any running animation's current value so a slide
            // interrupted midway continues smoothly.
            element.BeginAnimation(TranslateTransform.XProperty, anim1, HandoffBehavior.SnapshotAndReplace);
            element.BeginAnimation(TranslateTransform.YProperty, anim2, HandoffBehavior.SnapshotAndReplace);
        }
        #endregion

        

    }
}
