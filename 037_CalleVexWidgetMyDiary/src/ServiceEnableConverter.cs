/*
 * Converts a ServiceState into an enabled flag: Disconnecting and Unknown disable, and every other
 * state enables.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.MyDiary
{
    //사용가능한지 여부를 Converter하는 코드
    public class ServiceEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed ServiceState; null or other types throw, since there is no
            // catch.
            var stat = (ServiceState)value;
            if (stat == ServiceState.Disconnecting || stat == ServiceState.Unknown)
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            // ConvertBack expects a Visibility rather than a bool, and returns true only for
            // Visible.
            var visible = (Visibility)value;
            if (visible == Visibility.Visible)
            {
                return true;
            }
            return false;
        }
    }
}
