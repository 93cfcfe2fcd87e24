/*
 * Animates a GridLength in a straight line from From to To over the clock's progress. The static
 * constructor registers both dependency properties before any instance reads them. GetCurrentValue
 * reads them on every tick and ignores the default origin and destination values passed in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Controls
{
    public class ColumnDefinitionAnimation : AnimationTimeline
    {
        static ColumnDefinitionAnimation()
        {
            FromProperty = DependencyProperty.Register("From", typeof(GridLength), typeof(ColumnDefinitionAnimation));
            ToProperty = DependencyProperty.Register("To", typeof(GridLength), typeof(ColumnDefinitionAnimation));
        }

        public override Type TargetPropertyType
        {
            get
            {
                return typeof(GridLength);
            }
        }

        /// <summary>
        /// Freezable cloning and freezing build new instances through this factory, so it must
        /// return this same type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ColumnDefinitionAnimation();
        }

        public GridLength From
        {
            get { return (GridLength)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }
        public static readonly DependencyProperty FromProperty;

        public GridLength To
        {
            get { return (GridLength)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }
        public static readonly DependencyProperty ToProperty;

        public override object GetCurrentValue(
            object defaultOriginValue,
            object defaultDestinationValue,
            AnimationClock animationClock)
        {
            // Only the numeric Value of each GridLength is used, and the result is a plain pixel
            // GridLength whatever unit From or To carried.
            double from = ((GridLength)GetValue(FromProperty)).Value;
            double to = ((GridLength)GetValue(ToProperty)).Value;

                // Both branches give the same line: with from 200, to 50 and progress 0.4, the
                // first gives 0.6 × 150 + 50 = 140, and 0.4 × (50 − 200) + 200 is also 140.
                if (from > to)
                {
                    return new GridLength(
                        ((1 - animationClock.CurrentProgress.Value) * (from - to) + to));
                }
                else
                {
                    return new GridLength(
                        (animationClock.CurrentProgress.Value * (to - from) + from));
                }
        }
    }
}
