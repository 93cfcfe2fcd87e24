/*
 * Decides, from a service state and a list of services, whether a combo box may be enabled. The
 * result is true only for the Revoked, Disabled, Forbidden or Unregistered states when more than
 * one service is present.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Services.DeviceDataServiceImpl;
using System.Windows.Controls;

namespace CalleVex.Widget.Timetable.Helper
{
    /// <summary>
    /// 可否選取成資料所有權人用的IMultiValueConverter
    /// </summary>
    public class ComboxEnableConverter : IMultiValueConverter
    {
        /// <summary>
        /// values[0] must be a boxed ServiceState or the cast throws. Anything in values[1] that is
        /// not an ObservableCollection&lt;IService&gt; counts as no services. Example: Disabled
        /// with two services gives true, Disabled with one gives false, and any other state gives
        /// false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ServiceState state = (ServiceState)values[0];
            ObservableCollection<IService> collection = values[1] as ObservableCollection<IService>;

            if ( state == ServiceState.Revoked || state == ServiceState.Disabled || state == ServiceState.Forbidden || state == ServiceState.Unregistered )
            {
                if (collection != null && collection.Count > 1)
                {
                    return true;
                }
                return false;
            }

            return false;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the incoming value as a bool followed by true; a value that is not a bool
            // throws on unboxing.
            return new object[] { (bool)value, true };
        }
    }
}
