/*
 * Makes a grid row's star height animatable: StarValue is a double dependency property, and its
 * change callback rewrites Height as a star GridLength, so animating StarValue from 1 to 3 resizes
 * the row proportionally.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.Timetable.Controls
{
    public class AnimatedRowDefinition : RowDefinition
    {
        public static readonly DependencyProperty StarValueProperty =
        DependencyProperty.Register("StarValue", typeof(double), typeof(AnimatedRowDefinition),
        new PropertyMetadata(1.0,OnStarValueChanged));

        public double StarValue
        {
            get
            {
                return (double)GetValue(StarValueProperty);
            }
            set
            {
                SetValue(StarValueProperty, value);
            }
        }

        private static void OnStarValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var tile = obj as AnimatedRowDefinition;

            if (tile != null && e.NewValue is double)
            {
                var newValue = (double)e.NewValue;

                // NaN is skipped because GridLength does not accept it, so the row keeps its
                // previous height.
                if(!Double.IsNaN(newValue))
                {
                    tile.Height = new GridLength((double)e.NewValue, GridUnitType.Star);
                }
            }
        }
    }
}
