/*
 * Picks one of two DataTemplates from a width: Convert returns DefaultTemplate below 135 and
 * AlternateTemplate otherwise, and ConvertBack always returns DefaultTemplate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Util
{
    public class VideoSliderBtnTempleteConverter : IValueConverter
    {
        public enum ListViewKind : byte { List, Thumbnail}
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate AlternateTemplate { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double. Exactly 135 already selects AlternateTemplate,
            // while 134.9 keeps DefaultTemplate.
            double width = (double)value;

            
            if (width < 135)
            {
                return DefaultTemplate;
            }
            
            return AlternateTemplate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DefaultTemplate;
        }
        
    }

}
