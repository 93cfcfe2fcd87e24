/*
 * One-way converter that reads the enabled state of one service type from an
 * ObservableCollection<BatchItem> through BatchConverterUtil, using StateValue.Enabled. Any other
 * value gives false.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Collections.ObjectModel;
using Kies.Interface.Framework;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
    public class BatchTypeToEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is ObservableCollection<BatchItem>))
            {
                return false;
            }

            // The parameter is passed through unchecked and names the service type to look up.
            return BatchConverterUtil.GetValue(value, parameter, StateValue.Enabled);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
