using System.Windows;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Grid view column with a minimum and a maximum width; the list that hosts it keeps the
    /// column's width between them. NaN means no limit.
    /// </summary>
    public class MinMaxWidthSupportGridViewColumn : MinWidthSupportedGridViewColumn
    {
        public static readonly DependencyProperty MaxWidthProperty =
            DependencyProperty.Register("MaxWidth", typeof(double), typeof(MinMaxWidthSupportGridViewColumn), new PropertyMetadata(double.NaN));

        public double MaxWidth
        {
            get { return (double)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }
    }
}
