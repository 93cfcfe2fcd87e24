/*
 * Places a panel child in its row and column cell and animates it from its previous cell through
 * its RenderTransform. Callers pass a ChildPosition for the new place and optionally for the old
 * one, the cell size, a template DoubleAnimation, and a storyboard that only collects the
 * animations. The template comes from ItemTranslateTransfromAnimation, or from a 350 ms default
 * via GetItemTranslateTransfromAnimationClone. ArrangeWithAnimation puts every child at the origin
 * and moves it purely by translation. ArrangeWithAnimationZeroTranslateTransform arranges at the
 * real point and animates an offset back to zero. A child that changes rows fades in and slides
 * horizontally instead of moving diagonally.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Util.Extensions
{
    /// <summary>
    /// Collection of timelines used as the value type of the ItemAnimationCollection attached
    /// property.
    /// </summary>
    public class ItemAnimationCollection : System.Collections.ObjectModel.Collection<Timeline>
    {

    }

    /// <summary>
    /// Row and Column decide whether a move counts as a row change; Point gives the target offset
    /// or arrange location.
    /// </summary>
    class ChildPosition
    {
        public ChildPosition(int row, int column, double x, double y)
        {
            this.Row = row;
            this.Column = column;
            this.Point = new Point(x, y);
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        public Point Point { get; private set; }
    }

    public static class UIElementAnimationExtension
    {
        public static readonly DependencyProperty ItemTranslateTransfromAnimationProperty
            = DependencyProperty.RegisterAttached("ItemTranslateTransfromAnimation", typeof(DoubleAnimation), typeof(UIElementAnimationExtension), new UIPropertyMetadata(null));

        public static DoubleAnimation GetItemTranslateTransfromAnimation(DependencyObject obj)
        {
            return (DoubleAnimation)obj.GetValue(ItemTranslateTransfromAnimationProperty);
        }

        public static void SetItemTranslateTransfromAnimation(DependencyObject obj, DoubleAnimation value)
        {
            obj.SetValue(ItemTranslateTransfromAnimationProperty, value);
        }

        /// <summary>
        /// Returns a clone so each child gets its own animation whose From and To can be changed;
        /// with no template it builds a new 350 ms animation with acceleration 0.7 and deceleration
        /// 0.3.
        /// </summary>
        internal static DoubleAnimation GetItemTranslateTransfromAnimationClone(this DependencyObject obj)
        {
            var animation = GetItemTranslateTransfromAnimation(obj);
            if (animation == null)
            {
                animation = new DoubleAnimation();
                animation.Duration = TimeSpan.FromMilliseconds(350);
                animation.AccelerationRatio = 0.7;
                animation.DecelerationRatio = 0.3;
                animation.FillBehavior = FillBehavior.HoldEnd;
                return animation;
            }
            else return animation.Clone();
        }

        public static readonly DependencyProperty ItemAnimationCollectionProperty
            = DependencyProperty.RegisterAttached("ItemAnimationCollection", typeof(ItemAnimationCollection), typeof(UIElementAnimationExtension), new UIPropertyMetadata(null));

        public static ItemAnimationCollection GetItemAnimationCollection(this DependencyObject obj)
        {
            return (ItemAnimationCollection)obj.GetValue(ItemAnimationCollectionProperty);
        }

        public static void SetItemAnimationCollection(DependencyObject obj, ItemAnimationCollection value)
        {
            obj.SetValue(ItemAnimationCollectionProperty, value);
        }

        /// <summary>
        /// The element is arranged at (0,0) with the cell size, so its visible place comes only
        /// from the TranslateTransform, which every path here brings to newPosition.Point.
        /// </summary>
        internal static void ArrangeWithAnimation(this UIElement element, ChildPosition newPosition, ChildPosition oldPosition, double width, double height, DoubleAnimation animation, Storyboard storyboard, int numberOfColumns, int columnChanged)
        {

            element.Arrange(new Rect(0, 0, width, height));
            var transform = element.RenderTransform as TranslateTransform;
            if (transform == null)
            {
                transform = new TranslateTransform();
                element.RenderTransform = transform;
            }

            // A child with no old position jumps straight to its point and fades in over the
            // template's duration.
            if (oldPosition == null)
            {
                transform.Y = newPosition.Point.Y;
                transform.X = newPosition.Point.X;
                element.AddAnimationToStoryboard(new DoubleAnimation(0, 1, animation.Duration, FillBehavior.HoldEnd)
                    , storyboard, new PropertyPath(UIElement.OpacityProperty));
            }
            else
            {
                // Row change: Y is set to the new value by a 0 ms animation, and the child slides
                // in along X from a column offset while fading in.
                if (oldPosition.Row != newPosition.Row)
                {
                    int diffRows = Math.Abs(newPosition.Row - oldPosition.Row);
                    int diffCols = (oldPosition.Column - newPosition.Column);

                    var xAnimation = animation.Clone();

                    int offsetCol = 0;
                    if (diffRows > 1)
                    {
                        offsetCol = columnChanged < 0 ? -1 : +1;
                    }
                    else
                    {
                        // Example with 4 columns and columnChanged 0. From row 1 column 0 to row 0
                        // column 3: diffCols is -3, which gives -3+4 = 1, so the child starts one
                        // cell to the right. The reverse move gives 3-4 = -1, one cell to the
                        // left. A jump of several rows uses -1 or +1 by the sign of columnChanged,
                        // with 0 counting as +1.
                        offsetCol = diffCols > 0 ? (diffCols - numberOfColumns + columnChanged) : (diffCols + numberOfColumns - columnChanged);
                    }


                    // The offset is in transform coordinates, which equal panel coordinates
                    // because the element sits at the origin.
                    xAnimation.From = newPosition.Point.X + offsetCol * width;
                    xAnimation.To = newPosition.Point.X;

                    element.AddAnimationToStoryboard(xAnimation, storyboard, new PropertyPath("RenderTransform.(TranslateTransform.X)"));

                    element.AddAnimationToStoryboard(new DoubleAnimation(newPosition.Point.Y, newPosition.Point.Y, TimeSpan.FromMilliseconds(0), FillBehavior.HoldEnd), storyboard, new PropertyPath("RenderTransform.(TranslateTransform.Y)"));

                    element.AddAnimationToStoryboard(new DoubleAnimation(0, 1, animation.Duration, FillBehavior.HoldEnd), storyboard, new PropertyPath(UIElement.OpacityProperty));
                }
                else
                {
                    // Same row: each axis that differs animates toward the new point with no From,
                    // so it starts from the property's current value and continues from wherever
                    // an earlier move left it.
                    if (oldPosition.Point.X != newPosition.Point.X)
                    {
                        var xAnimation = animation.Clone();
                        xAnimation.To = newPosition.Point.X;
                        element.AddAnimationToStoryboard(xAnimation, storyboard, new PropertyPath("RenderTransform.(TranslateTransform.X)"));

                    }

                    if (oldPosition.Point.Y != newPosition.Point.Y)
                    {
                        var yAnimation = animation.Clone();
                        yAnimation.To = newPosition.Point.Y;
                        element.AddAnimationToStoryboard(yAnimation, storyboard, new PropertyPath("RenderTransform.(TranslateTransform.Y)"));
                    }
                }
            }

        }

        /// <summary>
        /// Arranges the element directly at newPosition.Point, so the transform holds only a
        /// temporary offset and every translation animation here ends at 0.
        /// </summary>
        internal static void ArrangeWithAnimationZeroTranslateTransform(this UIElement element, ChildPosition newPosition, ChildPosition oldPosition, double width, double height, DoubleAnimation animation, Storyboard storyboard, int numberOfColumns, int columnChanged)
        {
            element.Arrange(new Rect(newPosition.Point.X, newPosition.Point.Y, width, height));
            var transform = element.RenderTransform as TranslateTransform;
            if (transform == null)
            {
                transform = new TranslateTransform();
                element.RenderTransform = transform;
            }

            // A new child already sits in its slot and only fades in.
            if (oldPosition == null)
            {

                element.AddAnimationToStoryboard(new DoubleAnimation(0, 1, animation.Duration, FillBehavior.HoldEnd)
                    , storyboard, new PropertyPath(UIElement.OpacityProperty));
            }
            else
            {
                if (oldPosition.Row != newPosition.Row)
                {
                    int diffRows = Math.Abs(newPosition.Row - oldPosition.Row);
                    int diffCols = (oldPosition.Column - newPosition.Column);

                    var xAnimation = animation.Clone();

                    int offsetCol = 0;
                    if (diffRows > 1)
                    {
                        offsetCol = columnChanged < 0 ? -1 : +1;
                    }
                    else
                    {
                        offsetCol = diffCols > 0 ? (diffCols - numberOfColumns + columnChanged) : (diffCols + numberOfColumns - columnChanged);
                    }


                    // Example: offsetCol 1 and width 100 start the child 100 px right of its slot,
                    // then slide it to 0.
                    xAnimation.From = 0 + offsetCol * width;
                    xAnimation.To = 0;

                    element.AddAnimationToStoryboard(xAnimation, storyboard, new PropertyPath("RenderTransform.(TranslateTransform.X)"));

                    element.AddAnimationToStoryboard(new DoubleAnimation(0, 0, TimeSpan.FromMilliseconds(0), FillBehavior.HoldEnd), storyboard, new PropertyPath("RenderTransform.(TranslateTransform.Y)"));
                    element.AddAnimationToStoryboard(new DoubleAnimation(0, 1, animation.Duration, FillBehavior.HoldEnd), storyboard, new PropertyPath(UIElement.OpacityProperty));
                }
                else
                {
                    if (oldPosition.Point.X != newPosition.Point.X)
                    {

                        var xAnimation = animation.Clone();
                        // Example: old X 200 and new X 100 give From 100, so the child first
                        // appears at its old place and slides back into its slot.
                        xAnimation.From = oldPosition.Point.X - newPosition.Point.X;
                        xAnimation.To = 0;
                        element.AddAnimationToStoryboard(xAnimation, storyboard, new PropertyPath("RenderTransform.(TranslateTransform.X)"));
                    }

                    if (oldPosition.Point.Y != newPosition.Point.Y)
                    {
                        var yAnimation = animation.Clone();
                        yAnimation.From = oldPosition.Point.Y - newPosition.Point.Y;
                        yAnimation.To = 0;
                        element.AddAnimationToStoryboard(yAnimation, storyboard, new PropertyPath("RenderTransform.(TranslateTransform.Y)"));
                    }
                }
            }

        }

        /// <summary>
        /// Sets the translate transform to the new point with zero-length animations and no fade,
        /// since the element is arranged at the origin.
        /// </summary>
        internal static void ArrangeWithoutAnimation(this UIElement element, ChildPosition newPosition, double width, double height, Storyboard storyboard)
        {
            element.Arrange(new Rect(0, 0, width, height));
            var transform = element.RenderTransform as TranslateTransform;
            if (transform == null)
            {
                transform = new TranslateTransform();
                element.RenderTransform = transform;
            }

            element.AddAnimationToStoryboard(new DoubleAnimation(newPosition.Point.X, newPosition.Point.X, TimeSpan.FromMilliseconds(0)),
                            storyboard, new PropertyPath("RenderTransform.(TranslateTransform.X)"));

            element.AddAnimationToStoryboard(new DoubleAnimation(newPosition.Point.X, newPosition.Point.Y, TimeSpan.FromMilliseconds(0)),
                            storyboard, new PropertyPath("RenderTransform.(TranslateTransform.Y)"));
        }

        /// <summary>
        /// Binds the animation to the element and property path and appends it; nothing starts
        /// until the caller begins the storyboard.
        /// </summary>
        private static void AddAnimationToStoryboard(this UIElement element, DoubleAnimation animation, Storyboard storyboard, PropertyPath propertyPath)
        {
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, propertyPath);
            storyboard.Children.Add(animation);
        }

    }
}
