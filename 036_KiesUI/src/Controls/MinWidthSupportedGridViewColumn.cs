/*
 * Adds a MinWidth dependency property to a GridViewColumn so it can be set and bound on the
 * column; the class itself only stores the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    public class MinWidthSupportedGridViewColumn : GridViewColumn
    {
        public MinWidthSupportedGridViewColumn()
            : base()
        { }

        /// <summary>
        /// The default is double.NaN, so readers must test for it with double.IsNaN, because NaN
        /// never equals itself.
        /// </summary>
        public static readonly DependencyProperty MinWidthProperty =
            DependencyProperty.Register("MinWidth", typeof(double), typeof(MinWidthSupportedGridViewColumn), new PropertyMetadata(double.NaN));

        public double MinWidth
        {
            get { return (double)GetValue(MinWidthProperty); }
            set { SetValue(MinWidthProperty, value); }
        }
    }
}
