/*
 * Maps a payment method value to its label: "cash" in any letter case becomes 캐쉬, and every other
 * value becomes 포인트; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace StoreUI_ko_KR.WindowControl
{
    public class PaymentMethodConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value.ToString().ToLower() == "cash") ? "캐쉬" : "포인트";
        }

        public object ConvertBack(object value, Type targetType, object paramerter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
