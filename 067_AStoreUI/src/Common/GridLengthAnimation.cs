/*
 * Animates a GridLength between From and To, so grid rows or columns can be resized by a
 * storyboard. WPF calls GetCurrentValue on every tick, and Freezable cloning goes through
 * CreateInstanceCore.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;


namespace AStoreUI.Common
{
    class GridLengthAnimation : AnimationTimeline
    {
        public override Type TargetPropertyType
        {
            get { return typeof(GridLength); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new GridLengthAnimation();
        }

        public GridLength From
        {
            get { return (GridLength)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        public static readonly DependencyProperty FromProperty =
            DependencyProperty.Register("From", typeof(GridLength), typeof(GridLengthAnimation));

        public GridLength To
        {
            get { return (GridLength)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        public static readonly DependencyProperty ToProperty =
            DependencyProperty.Register("To", typeof(GridLength), typeof(GridLengthAnimation));


        /// <summary>
        /// Both branches compute the same straight line from fromVal to toVal. For example, From 4
        /// and To 1 at progress 0.25 gives 0.75*3+1 = 3.25. The result is always a star length,
        /// whatever units From and To used. A From value of exactly 1 is replaced by the
        /// destination value WPF passes in, so From 1 with a destination of 2 starts at 2.
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            double fromVal = ((GridLength)GetValue(FromProperty)).Value;
            if (fromVal == 1) fromVal = ((GridLength)defaultDestinationValue).Value;
            double toVal = ((GridLength)GetValue(ToProperty)).Value;

            if (fromVal > toVal)
                return new GridLength((1 - animationClock.CurrentProgress.Value) * (fromVal - toVal) + toVal, GridUnitType.Star);
            else
                return new GridLength(animationClock.CurrentProgress.Value * (toVal - fromVal) + fromVal, GridUnitType.Star);
        }
    }
}
