/*
 * One-way converter that reads a service's visibility through BatchConverterUtil with
 * StateValue.Visbility. Unlike the other batch converters, its bound value must be a
 * List<BatchService>; anything else collapses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using Kies.Interface.Framework;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
    public class BatchTypeToVisbilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is List<BatchService>))
            {
                return Visibility.Collapsed;
            }

            // The returned object comes from BatchConverterUtil unchanged and is not checked to be
            // a Visibility.
            return BatchConverterUtil.GetValue(value, parameter, StateValue.Visbility);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
