using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace Kies.Plugin.PhotoManager.Converters
{
    public class PhotoGroupingTypeToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean bValue = false;
            // Both value and parameter must be boxed PhotoGroupingKind. Null or another type
            // throws here.
            PhotoGroupingKind pgType = (PhotoGroupingKind)value;
            PhotoGroupingKind param = (PhotoGroupingKind)parameter;

            if (parameter.Equals(value))
            {
                bValue = true;
            }

            return bValue;
        }

        /// <summary>
        /// An option that turns false writes nothing back. True maps back to the parameter's kind,
        /// or to None when the parameter is not a boxed PhotoGroupingKind.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Boolean) || !(Boolean)value)
                return Binding.DoNothing;
            PhotoGroupingKind convert = PhotoGroupingKind.None;
            try
            {
                convert = (PhotoGroupingKind)parameter;
            }
            catch
            {
            }
            return convert;
        }

        #endregion
    }
}
