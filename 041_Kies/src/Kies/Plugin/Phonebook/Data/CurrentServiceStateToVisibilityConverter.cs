/*
 * Maps a ServiceState to a WPF Visibility for one-way bindings: Success, Cancelled and MemoryFull
 * show the element, while any other state, a null or a non-ServiceState value collapses it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;


namespace Kies.Plugin.Phonebook.Data
{
    public class CurrentServiceStateToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is ServiceState)
            {
                switch ((ServiceState)value)
                {
                    // These labels share one return; any state not listed here falls to the
                    // default branch.
                    case ServiceState.Success:
                    case ServiceState.Cancelled:
                    case ServiceState.MemoryFull:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way, so a two-way binding that writes back would throw here.
            throw new NotImplementedException();
        }
    }
}
