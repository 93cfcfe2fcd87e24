/*
 * Turns a play state into a Visibility, so an element shows only while the renderer is
 * transitioning.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Media;

namespace CalleVex.Widget.DLNA.ViewModels
{
    [ValueConversion(typeof(Global._enumPlayState), typeof(Visibility))]
    public class DMRStateConverterToVisibility : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Null maps to Hidden, which keeps layout space, while other states map to
                // Collapsed; a value that is not a play state fails the cast, is logged, and
                // becomes Collapsed.
                if (value == null)
                    return Visibility.Hidden;

                Global._enumPlayState newValue = (Global._enumPlayState)value;

                if (newValue == Global._enumPlayState.StateTransitioning)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            } 
			catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Conversion is one-way; ConvertBack always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
