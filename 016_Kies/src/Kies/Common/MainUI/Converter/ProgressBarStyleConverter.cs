/*
 * Picks between two settable styles from an int: null or 0 gives DefaultStyle, and any other int
 * gives AlternateStyle.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Kies.Common.MainUI.Converter
{
    public class ProgressBarStyleConverter : System.Windows.Data.IValueConverter
    {


        public System.Windows.Style DefaultStyle { get; set; }

        public System.Windows.Style AlternateStyle { get; set; }

        #region IValueConverter Members

        public enum ListViewKind : byte
        {
            List = 0,
            Thumbnail
        }


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value != null)
            {
                // The unboxing cast needs a boxed int; any other type, even a long or a string,
                // throws InvalidCastException.
                if ((int)value == 0)
                {
                    return DefaultStyle;
                }
                else
                {
                    return AlternateStyle;
                }
            }
            else
            {
                return DefaultStyle;
            }
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Whatever value comes back, the result is DefaultStyle.
            return DefaultStyle;
        }

        #endregion
    }
}
