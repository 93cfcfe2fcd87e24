/*
 * Turns a gender code, given as a plain string or as the inner text of an XML element or
 * attribute, into a title string from the resources.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Xml;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class GenderCodeConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strGenderType      = string.Empty;
            string strGenderCode      = string.Empty;
            // Any other type, null included, is returned unchanged rather than converted.
            if (!(value is string) && !(value is XmlElement) && !(value is XmlAttribute))
            {
                return value;
            }

            if (value is XmlAttribute)
            {
                strGenderType = ((XmlAttribute)value).InnerText;
            }
            else if (value is XmlElement)
            {
                strGenderType = ((XmlElement)value).InnerText;
            }
            else
            {
                strGenderType = (string)value;
            }

            // "0" gives MrStr and "1" gives MsStr; any other text, including padded text such as "
            // 0", gives an empty string.
            switch (strGenderType)
            {
                case "0": strGenderCode = Models.CommonResource.StringResource.MrStr;
                    break;
                case "1": strGenderCode = Models.CommonResource.StringResource.MsStr;
                    break;
                default : strGenderCode = "";
                    break;
            }

            return strGenderCode;
        }

        /// <summary>
        /// ConvertBack passes the value through untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
