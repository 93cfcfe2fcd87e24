/*
 * Decides whether a combo box is enabled from a service state and an IService collection. It
 * returns true only when the state is AvailableTransport, Uninitialized, NoAvailableService or
 * BusyNow and more than one service is listed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.Calendar.Helper
{
    /// <summary>
    /// AccountList의 Count에 따라 ComboBox Enable을 판단하는 Convert.
    /// </summary>
    public class ComboxEnableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object state = values[0];
            // If the second value isn't an ObservableCollection<IService>, it becomes null and the
            // result is false. For example, BusyNow with two services gives true, and BusyNow with
            // one service gives false.
            ObservableCollection<IService> count = values[1] as ObservableCollection<IService>;
            switch ((ServiceState)state)
            {
                case ServiceState.AvailableTransport:
                case ServiceState.Uninitialized:
                case ServiceState.NoAvailableService:
                case ServiceState.BusyNow:
                    {
                        if (count != null)
                        {
                            if (count.Count > 1)
                            {
                                return true;
                            }
                        }
                        break;
                    }
            }
            return false;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Sends the boolean back as the first value and a fixed true as the second.
            return new object[2]
               {
                   (bool)value,
                   true
               };
        }
    }
}
