/*
 * Exposes a column's star width as a plain double dependency property, so a double animation can
 * drive it. Each new StarValue is written back to Width as a star GridLength.
 */
using System.Windows.Controls;
using System.Windows;

namespace CalleVex.Widget.Timetable.Controls
{
    public class AnimatedColumnDefinition : ColumnDefinition
    {
        /// <summary>
        /// Defaults to 1.0, which equals one star. The change callback keeps Width in step with it.
        /// </summary>
        public static readonly DependencyProperty StarValueProperty = DependencyProperty.Register("StarValue", typeof(double), typeof(AnimatedColumnDefinition), new PropertyMetadata(1.0, OnStarValueChanged));

        public double StarValue
        {
            get { return (double)GetValue(StarValueProperty); }
            set { SetValue(StarValueProperty, value); }
        }

        private static void OnStarValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            AnimatedColumnDefinition colDef = obj as AnimatedColumnDefinition;
            if (colDef != null && e.NewValue is double)
            {
                double value = (double)e.NewValue;
                // NaN cannot form a valid GridLength, so it is skipped and Width keeps its last
                // star size.
                if (!double.IsNaN(value))
                {
                    colDef.Width = new GridLength(value, GridUnitType.Star);
                }
            }
        }
    }
}
