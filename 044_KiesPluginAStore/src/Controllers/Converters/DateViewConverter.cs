/*
 * Turns a date-field parameter such as DD, MM or YYYY into the placeholder text shown for it. It
 * uses Russian placeholders when the culture name read through
 * GalsarenConverter.GetCultureInfoFromKiesReg is ru-ru, and otherwise echoes the parameter.
 */
using Kies.Plugin.AStore.Controllers.Commons;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    public class DateViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string cultureInfoName = string.Empty;
            string retVal = string.Empty;
            string param = (string)parameter;

            // A null parameter skips everything and returns an empty string; the bound value
            // itself is never read.
            if (parameter != null)
            {
                cultureInfoName = GalsarenConverter.GetCultureInfoFromKiesReg();

                // The comparison is exact and case-sensitive, so ru-RU falls to the else branch;
                // under ru-ru a parameter outside the three cases yields an empty string.
                if (cultureInfoName.Equals("ru-ru"))
                {
                    switch (param)
                    {
                        case "DD":
                            retVal = "ДД";
                            break;
                        case "MM":
                            retVal = "MM";
                            break;
                        case "YYYY":
                            retVal = "ГГГГ";
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    retVal = param;
                }
            }

            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
