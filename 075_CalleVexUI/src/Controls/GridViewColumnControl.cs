/*
 * Extends a list view column with minimum and maximum width limits. Changing a limit pulls the
 * current Width inside it through the change callbacks. A later Width change is caught in
 * OnPropertyChanged, which sets Width again to the limit it broke and returns early, so base
 * handling runs only for that nested, limited change. Both limits default to NaN, which the
 * callbacks treat as unset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
namespace CalleVex.UI.Controls
{
    public class GridViewColumnControl : GridViewColumn
    {
        public double MinWidth
        {
            get { return (double)this.GetValue(GridViewColumnControl.MinWidthProperty); }
            set { this.SetValue(GridViewColumnControl.MinWidthProperty, value); }
        }

        /// <summary>
        /// For example, setting MinWidth to 80 on a column whose Width is 50 or NaN raises Width to
        /// 80, while a column of 120 is left unchanged.
        /// </summary>
        public static readonly DependencyProperty MinWidthProperty = DependencyProperty.Register("MinWidth", typeof(double), typeof(GridViewColumnControl),
                                                                            new PropertyMetadata(Double.NaN, OnMinWidthChanged));

        /// <summary>
        /// 处理MinWidth发生变化的事件
        /// </summary>
        private static void OnMinWidthChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            GridViewColumnControl gridViewColumn = dobj as GridViewColumnControl;
            // The is-double test guards the unboxing cast below.
            if (gridViewColumn != null && e.NewValue is double)
            {
                double minWidth = (double)e.NewValue;
                // A NaN Width is replaced by the limit outright, since any comparison with NaN is
                // false and would otherwise never match.
                if (!double.IsNaN(minWidth) && (double.IsNaN(gridViewColumn.Width) || gridViewColumn.Width < minWidth))
                {
                    gridViewColumn.Width = minWidth;
                }
            }
        }

        /// <summary>
        /// Max Width Property
        /// </summary>
        public double MaxWidth
        {
            get { return (double)this.GetValue(GridViewColumnControl.MaxWidthProperty); }
            set { this.SetValue(GridViewColumnControl.MaxWidthProperty, value); }
        }

        public static readonly DependencyProperty MaxWidthProperty = DependencyProperty.Register("MaxWidth", typeof(double), typeof(GridViewColumnControl),
                                                                            new PropertyMetadata(Double.NaN, OnMaxWidthChanged));

        /// <summary>
        /// 处理MaxWidth发生变化的事件
        /// </summary>
        private static void OnMaxWidthChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            GridViewColumnControl gridViewColumn = dobj as GridViewColumnControl;
            if (gridViewColumn != null && e.NewValue is double)
            {
                double maxWidth = (double)e.NewValue;
                // Mirrors the minimum case: MaxWidth 200 on a Width of 250 lowers it to 200, and a
                // Width of 150 is kept.
                if (!double.IsNaN(maxWidth) && (double.IsNaN(gridViewColumn.Width) || gridViewColumn.Width > maxWidth))
                {
                    gridViewColumn.Width = maxWidth;
                }
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only Width changes are checked, and every other property goes straight to base.
            if (e.Property == GridViewColumn.WidthProperty)
            {
                // Comparisons with NaN are false, so a NaN Width or a NaN limit fails both tests
                // and falls through to the base call.
                if (this.MinWidth != Double.NaN && this.Width < this.MinWidth)
                {
                    // Setting Width here calls this method again with the limited value, which
                    // passes the checks and reaches base. Returning keeps base from seeing the
                    // out-of-range value, so a Width of 30 under MinWidth 80 is reported only as
                    // 80.
                    this.Width = this.MinWidth;
                    return;
                }

                else if (this.MaxWidth != Double.NaN && this.Width > this.MaxWidth)
                {
                    this.Width = this.MaxWidth;
                    return;
                }
            }

            base.OnPropertyChanged(e);
        }
    }
}
