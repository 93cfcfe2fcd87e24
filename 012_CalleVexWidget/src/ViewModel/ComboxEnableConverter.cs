/*
 * Turns a service state and its list of services into a yes-or-no value for a WPF multi-binding,
 * which is true only when the state is one of five listed values and the list holds at least one
 * service.
 */
using System;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.Collections.ObjectModel;

namespace CalleVex.Widget.ViewModel
{
    public class ComboxEnableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // If the first value is not a ServiceState (or is missing), the cast throws and
                // the catch below returns false.
                ServiceState state = (ServiceState)values[0];
                ObservableCollection<IService> services = values[1] as ObservableCollection<IService>;
                if (state == ServiceState.Online ||
                    state == ServiceState.Offline ||
                    state == ServiceState.Error||
                    state == ServiceState.Unknown ||
                    state == ServiceState.Initialize)
                {
                    // The 'as' cast gives null when the second value is not an
                    // ObservableCollection<IService>, so that case returns false, as does an empty
                    // list.
                    if (null != services && services.Count > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A value that is not a bool makes the cast throw, and null is returned instead.
                return new object[] { (bool)value, true, };
            }
            catch
            {
                return null;
            }
        }
    }
}
