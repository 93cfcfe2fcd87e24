/*
 * Passes a bound ConnectedDeviceType through unchanged but typed, and sends any value that cannot
 * be unboxed into the catch branch.
 */
using System;
using System.Windows.Data;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.MyDiary
{
    public class IsPhoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Unboxing succeeds only for a boxed ConnectedDeviceType or a value of its
                // underlying integral type.
                ConnectedDeviceType stat = (ConnectedDeviceType)value;  //Null일경우 에러발생함.
                return stat;
            }
            catch
            {
                return ServiceState.Unknown;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
