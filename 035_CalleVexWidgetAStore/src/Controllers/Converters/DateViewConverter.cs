/*
 * Turns a date-field code passed as the binding parameter ("DD", "MM" or "YYYY") into the
 * placeholder label shown for that field. It uses the ru-RU labels when GalsarenConverter reports
 * that culture, and the Latin labels otherwise; the bound value itself is ignored.
 */
using System;
using System.Windows.Data;
using CalleVex.Widget.AStore.Controllers.Commons;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    public class DateViewConverter : IValueConverter
    {
        /// <summary>
        ///  Date Format
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)        
        {
            string strRetured = string.Empty;
            string strDate = string.Empty;
            // The cast runs before the null check. A null parameter casts fine and ends in the
            // empty string, but a non-string parameter throws InvalidCastException.
            string strDateType = (string)parameter;

            if (parameter != null)
            {
                // The culture is read from GalsarenConverter, not from the binding culture argument.
                strRetured = GalsarenConverter.GetCultureInfoFromKiesReg();

                // The match is exact and case-sensitive, so any other spelling of the culture
                // takes the Latin branch.
                if (strRetured.Equals("ru-RU"))
                {
                    if (strDateType.Equals("DD"))
                        strDate = "ДД";
                    if (strDateType.Equals("MM"))
                        strDate = "MM";                    
                    if (strDateType.Equals("YYYY"))
                        strDate = "ГГГГ";
                }
                else
                {
                    if (strDateType.Equals("DD"))
                        strDate = "DD";
                    if (strDateType.Equals("MM"))
                        strDate = "MM";
                    if (strDateType.Equals("YYYY"))
                        strDate = "YYYY";
                }
            }
            // A code other than the three handled, or a null parameter, returns the empty string.
            return strDate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
