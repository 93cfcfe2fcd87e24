/*
 * Formats an integer amount for display with thousands separators and the 원 suffix; converting
 * back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace StoreUI_ko_KR.WindowControl
{
    public class CurrencyUnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int intValue = System.Convert.ToInt32(value);
            // The #,### pattern prints nothing for 0, hence the explicit "0"; 1234567 gives
            // 1,234,567원.
            string curUnit = string.Format("{0}원", ((intValue == 0) ? "0" : intValue.ToString("#,###")));

            return curUnit;
        }

        public object ConvertBack(object value, Type targetType, object paramerter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
