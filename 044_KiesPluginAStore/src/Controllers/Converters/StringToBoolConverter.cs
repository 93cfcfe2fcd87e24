/*
 * Turns the text of a string, XmlElement or XmlAttribute into a bool; other values, null included,
 * are returned unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Xml;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool ret = false;
            string strParameter = string.Empty;

            if (value is XmlElement)
            {
                strParameter = ((XmlElement)value).InnerText;
            }
            else if (value is XmlAttribute)
            {
                strParameter = ((XmlAttribute)value).InnerText;
            }
            else if (value is string)
            {
                strParameter = (string)value;
            }
            else
            {
                return value;
            }

            // Empty text gives false. Other text goes to bool.Parse, which accepts only true or
            // false in any letter case, with optional surrounding whitespace, and throws
            // FormatException otherwise, for example on "yes".
            if (!string.IsNullOrEmpty(strParameter.ToLower()))
            {
                ret = bool.Parse(strParameter);
            }

            return ret;
        }

        /// <summary>
        /// One-way only: ConvertBack throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
