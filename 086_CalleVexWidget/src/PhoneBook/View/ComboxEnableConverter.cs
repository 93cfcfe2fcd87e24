/*
 * Enables a combo box only when the service is in one of four states (SavedDevice, NotSaved,
 * NotSavePhone or NotSupported) and more than one service is listed. Any other state, or a null or
 * single-entry collection, disables it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.PhoneBook.View
{
    /// <summary>
    /// Service 상태에따른 ComboxBox의 활성/비활성 설정
    /// </summary>
    public class ComboxEnableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object service_state = values[0];
            // A second binding value that is not an ObservableCollection<IService> becomes null
            // here, which disables the combo box.
            ObservableCollection<IService> currentDevice = values[1] as ObservableCollection<IService>;

            if (((ServiceState)service_state == ServiceState.SavedDevice || (ServiceState)service_state == ServiceState.NotSaved || (ServiceState)service_state == ServiceState.NotSavePhone ||(ServiceState)service_state == ServiceState.NotSupported))
            {
                if (currentDevice != null && currentDevice.Count > 1) return true;
                else return false;
            }
            else return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Sends the flag back as the first source value and a fixed true as the second.
            return new object[2] { ((bool)value), true };
        }
    }
}
