/*
 * Multi-value converters for bindings. The first turns a slider value and a window width into an
 * item width that fills whole columns across the window. The other two return Visible only when an
 * item count is zero and the view type is thumbnail; the last also needs a third value of
 * Collapsed. On bad input they fall back instead of throwing: null or the unadjusted width for the
 * first, and Collapsed for the others. No ConvertBack is supported, so bindings must be one-way.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;


namespace Kies.UI.Util

{
    /// <summary>
    /// To Setting Animation Width with SliderValue, Window Actual Width etc..
    /// </summary>
    public class SliderValueToChildWidthForAnimationConverter : IMultiValueConverter
    {
        #region Properties
        /// <summary>
        /// Basic Width to add to Original.
        /// </summary>
        private double minimumWidth;

        /// <summary>
        /// Basic Width to add to Original.
        /// </summary>
        public double MinimumWidth
        {
            get { return minimumWidth; }
            set { minimumWidth = value; }
        }

        private double scrollbarWidth;

        /// <summary>
        /// Scrollbar Width to subtract from the Window Width.
        /// </summary>
        public double ScrollbarWidth
        {
            get { return scrollbarWidth; }
            set { scrollbarWidth = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Convert to setting Animation With.
        /// </summary>
        /// <param name="values">Slider.Value, Window.ActualWidth</param>
        /// <returns>The item width for the current Slider value and Window width.</returns>
        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            // Fewer than two values, or a reference type in either slot, gives null. The casts
            // below unbox as double, so the values must be boxed doubles.
            if ( values.Length <= 1 || !( values[0] is ValueType ) || !( values[1] is ValueType ))
                return null;

            // Requested width is the slider value plus MinimumWidth; for example, a slider value
            // of 100 plus 20 gives 120.
            double item_width = ( ( double ) values[0] + this.MinimumWidth ); // Value 1.

            double window_width = ( ( double ) values[1] - scrollbarWidth ); // Value 2.
           
            // With no room left after the scrollbar, the requested width is returned without
            // rounding.
            if ( window_width <= 0d )
                return item_width;



            // How many whole items of the requested width fit across. Example: 983 / 120 = 8.19, floored to 8.
            double factor = Math.Floor( window_width / item_width );

            // When one item is wider than the window the floor is 0, so one column is used and the
            // whole window width is the candidate.
            if (factor < 1d)
                factor = 1;

            // Continuing the example: 983 / 8 = 122.875, which rounds to 123, so eight items
            // stretch to fill the row.
            double item_width_setting_value = ( window_width / factor );

            item_width_setting_value = Math.Round(item_width_setting_value);
            // The larger of the rounded requested width and the stretched width wins, so items
            // never shrink below what the slider asks for. Example: a window of 80 and an item of
            // 120 give factor 1 and a candidate of 80, so 120 is returned.
            return Math.Round(item_width) > item_width_setting_value? Math.Round(item_width) :  item_width_setting_value;
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Shows an empty-view placeholder: Visible only for a count of 0 together with a view type
    /// that parses to THUMBNAIL_VIEW.
    /// </summary>
    public class EmptyViewVisibilityConverter : IMultiValueConverter
    {
        #region Methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed is the default, and it is what any exception leaves in place, such as
            // fewer than two values.
            Visibility nResult = Visibility.Collapsed;

            try
            {
                int nCount = 0;
                ViewType eViewType = ViewType.NOT_SET;

                // A count that is not a boxed int stays 0 and so counts as empty.
                if (values[0] is int)
                {
                    nCount = (int)values[0];
                }

                if (values[1] != null && values[1] != System.Windows.DependencyProperty.UnsetValue)
                {
                    // Enum.Parse works on the value's text, so a name, an alias such as
                    // THUMB_NAIL, or a number as text is accepted; an unknown name throws, and the
                    // catch leaves Collapsed.
                    eViewType = (ViewType)Enum.Parse(typeof(ViewType), values[1].ToString());
                }

                if (nCount == 0 && eViewType == ViewType.THUMBNAIL_VIEW)
                {
                    nResult = Visibility.Visible;
                }
            }
            catch (Exception)
            {
                
            }

            return nResult;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Same test as the empty-view converter, plus a third value: any sub-list visibility other
    /// than Collapsed keeps the result Collapsed.
    /// </summary>
    public class DeviceMusicNoResultVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility nResult = Visibility.Collapsed;

            try
            {
                int nCount = 0;
                ViewType eViewType = ViewType.NOT_SET;
                Visibility subListVisibility = Visibility.Collapsed;

                if (values[0] is int)
                {
                    nCount = (int)values[0];
                }

                if (values[1] != null && values[1] != System.Windows.DependencyProperty.UnsetValue)
                {
                    eViewType = (ViewType)Enum.Parse(typeof(ViewType), values[1].ToString());
                }

                // A third value that is not a Visibility counts as Collapsed, so it does not block
                // Visible; fewer than three values throws and leaves Collapsed.
                if (values[2] is Visibility)
                {
                    subListVisibility = (Visibility)values[2];
                }

                if (nCount == 0 && eViewType == ViewType.THUMBNAIL_VIEW && subListVisibility == Visibility.Collapsed)
                {
                    nResult = Visibility.Visible;
                }
            }
            catch (Exception)
            {

            }

            return nResult;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
