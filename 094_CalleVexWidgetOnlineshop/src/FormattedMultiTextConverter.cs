/*
 * Multi-binding converter that formats all bound values with a composite format string passed as
 * the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CalleVex.Widget.Onlineshop
{
    public class FormattedMultiTextConverter : IMultiValueConverter
    {
        #region IMultiValueConverter 멤버

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, parameter "{0} of {1}" with values 2 and 5 yields "2 of 5".
            return string.Format(parameter as string, values);//값을 이런 형태로 출력하라
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion IMultiValueConverter 멤버
    }
}
