/*
 * Formats an integer point balance with thousands separators, followed by a space and 포인트;
 * converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace StoreUI_ko_KR.WindowControl
{
    public class PointUnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int intValue = System.Convert.ToInt32(value);
            // Zero is handled separately because #,### prints nothing for it; 25000 gives 25,000
            // 포인트.
            string curUnit = string.Format("{0} 포인트", ((intValue == 0) ? "0" : intValue.ToString("#,###")));

            return curUnit;
        }

        public object ConvertBack(object value, Type targetType, object paramerter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
