/*
 * Shows the lock image when the bound flag is true and collapses it for false or any non-bool
 * value; converting back yields true only from Visible.
 */
using System;
using System.Windows.Data;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.PhoneBook.View
{
    public class LockImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            if (value is Boolean) 
            {
                bool lockVar = (bool)value;
                if (lockVar)
                {
                    return Visibility.Visible;
                }
                else return Visibility.Collapsed;
            }
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {

            // Hidden and Collapsed both convert back to false.
            Visibility lockVar = (Visibility)value;
            if (lockVar == Visibility.Visible) return true;
            else return false;

        }
    }
}
