/*
 * Lines up its non-collapsed children along one axis and gives each the same share of the length
 * left after the spacing gaps. Changing ItemSpacing or Orientation invalidates both measure and
 * arrange. MeasureOverride first fixes any unbounded dimension from the children's own sizes, or,
 * when bounded, shrinks the cross axis to the largest child. It then measures every visible child
 * again at its slot size. ArrangeOverride computes the same slot from the final size and places
 * the visible children one after another with ItemSpacing between them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Lays out items in either horizontal or vertical direction and divides space uniformly to child items.
    /// </summary>
    public class UniformPanel : Panel
    {
        public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register("ItemSpacing", typeof(Double), typeof(UniformPanel), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsMeasure|FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// Gets or sets the spacing between items.
        /// </summary>
        public Double ItemSpacing
        {
            get { return (Double)GetValue(ItemSpacingProperty); }
            set { SetValue(ItemSpacingProperty, value); }
        }

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(UniformPanel), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure|FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// Gets or sets the orientation in which items are arranged in a panel.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Only visible and hidden children count; collapsed ones take no slot and no gap.
            UIElementCollection children = this.InternalChildren;
            int numberOfElements = 0;

            foreach (UIElement child in children)
            {
                if (child.Visibility != Visibility.Collapsed)
                {
                    numberOfElements++;
                }
            }

            if (numberOfElements == 0)
            {
                // With nothing to lay out, the panel asks for the empty size the base class
                // returns.
                return base.MeasureOverride(availableSize);
            }

            // Unbounded case: children are measured with the unbounded size. For each infinite
            // dimension, their desired sizes are summed along the main axis and the largest is
            // taken across it.
            if (double.IsPositiveInfinity(availableSize.Width) || double.IsPositiveInfinity(availableSize.Height))
            {
                Size infSize = new Size();

                foreach (UIElement child in children)
                {
                    if (child.Visibility != Visibility.Collapsed)
                    {
                        child.Measure(availableSize);

                        if (Orientation == Orientation.Horizontal)
                        {
                            if (double.IsPositiveInfinity(availableSize.Width))
                                infSize.Width = infSize.Width + child.DesiredSize.Width;
                            if (double.IsPositiveInfinity(availableSize.Height))
                                infSize.Height = Math.Max(infSize.Height, child.DesiredSize.Height);
                        }
                        else if (Orientation == Orientation.Vertical)
                        {
                            if (double.IsPositiveInfinity(availableSize.Width))
                                infSize.Width = Math.Max(infSize.Width, child.DesiredSize.Width);
                            if (double.IsPositiveInfinity(availableSize.Height))
                                infSize.Height = infSize.Height + child.DesiredSize.Height;
                        }
                    }
                }

                // Replaces an infinite dimension with the measured total, adding the gaps on the
                // main axis. For example, horizontal with infinite width, child widths 40 and 60
                // and spacing 5 gives 105.
                if (double.IsPositiveInfinity(availableSize.Width))
                {
                    availableSize.Width = infSize.Width;
                    if (Orientation == Orientation.Horizontal)
                        availableSize.Width += (numberOfElements - 1) * this.ItemSpacing;
                }
                if (double.IsPositiveInfinity(availableSize.Height))
                {
                    availableSize.Height = infSize.Height;
                    if (Orientation == Orientation.Vertical)
                        availableSize.Height += (numberOfElements - 1) * this.ItemSpacing;
                }
            }
            else
            {
                // Bounded case: each child is measured in its share of the main axis, at least 2,
                // with the cross axis left unbounded, so its natural cross size is found.
                Size perfSize = new Size();
                Size itemSize = Orientation == Orientation.Horizontal ?
                    new Size(Math.Max(2, (availableSize.Width - (numberOfElements - 1) * this.ItemSpacing) / numberOfElements), double.PositiveInfinity) :
                    new Size(double.PositiveInfinity, Math.Max(2, (availableSize.Height - (numberOfElements - 1) * this.ItemSpacing) / numberOfElements));
                foreach (UIElement child in children)
                {
                    if (child.Visibility != Visibility.Collapsed)
                    {
                        child.Measure(itemSize);
                        perfSize = new Size(Math.Max(perfSize.Width, child.DesiredSize.Width), Math.Max(perfSize.Height, child.DesiredSize.Height));
                    }
                }
                // The cross axis shrinks to the largest child only when that size is above zero
                // and smaller than what is available, so zero-size children do not collapse the
                // panel.
                if ((Orientation == Orientation.Horizontal ? perfSize.Height : perfSize.Width) > 0)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        if (availableSize.Height > perfSize.Height)
                            availableSize.Height = perfSize.Height;
                    }
                    else if (Orientation == Orientation.Vertical)
                    {
                        if (availableSize.Width > perfSize.Width)
                            availableSize.Width = perfSize.Width;
                    }
                }
            }
            // Final slot size, taken from the now finite size. For example, horizontal, width 310,
            // three children and spacing 5 give (310 - 10) / 3 = 100 per child. The floor of 2
            // keeps a too-small width from giving a zero or negative slot.
            Size newSize = Orientation == Orientation.Horizontal ? 
                new Size(Math.Max(2, (availableSize.Width - (numberOfElements - 1) * this.ItemSpacing) / numberOfElements), availableSize.Height) : 
                new Size(availableSize.Width, Math.Max(2, (availableSize.Height - (numberOfElements - 1) * this.ItemSpacing) / numberOfElements));

            foreach (UIElement child in children)
            {
                if (child.Visibility != Visibility.Collapsed)
                {
                    child.Measure(newSize);
                }
            }

            // Returns the whole main-axis length it was given, or the computed length when that
            // axis was unbounded, so the panel fills its bounded axis rather than sizing to its
            // children.
            return availableSize;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            UIElementCollection children = this.InternalChildren;
            int numberOfElements = 0;

            foreach (UIElement child in children)
            {
                if (child.Visibility != Visibility.Collapsed)
                {
                    numberOfElements++;
                }
            }

            if (numberOfElements == 0)
            {
                return finalSize;
            }

            // Slots are clamped to zero here rather than to 2 as they are in measure, so a very
            // small size gives an empty slot.
            Size itemSize = Orientation == Orientation.Horizontal ?
                    new Size(Math.Max(0, (finalSize.Width - (numberOfElements - 1) * this.ItemSpacing) / numberOfElements), finalSize.Height) :
                    new Size(finalSize.Width, Math.Max(0, (finalSize.Height - (numberOfElements - 1) * this.ItemSpacing) / numberOfElements));

            // Arranging walks the slots from the origin; with the earlier example, the children
            // land at X = 0, 105 and 210, each 100 wide and full height.
            Rect rect = new Rect(itemSize);
            foreach (UIElement child in children)
            {
                if (child.Visibility != Visibility.Collapsed)
                {
                    child.Arrange(rect);
                    if (Orientation == Orientation.Horizontal)
                        rect.X += rect.Width + this.ItemSpacing;
                    else
                        rect.Y += rect.Height + this.ItemSpacing;
                }
            }

            return finalSize;
        }
    }
}
