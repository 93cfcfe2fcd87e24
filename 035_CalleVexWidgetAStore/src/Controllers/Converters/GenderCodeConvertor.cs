/*
 * Turns a gender code into a localized title: "0" becomes StringResource.MrStr and "1" becomes
 * MsStr. The code may come from a string, an XmlElement or an XmlAttribute, and any other code
 * gives the empty string.
 */
using System;
using System.Windows.Data;
using System.Xml;
using System.Windows.Controls;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class GenderCodeConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String strParam = String.Empty;
            string returnText = string.Empty;

            // Values of any other type, including null, are returned unchanged rather than
            // converted, so the binding shows them as they are.
            if (!(value is String || value is XmlElement || value is XmlAttribute))
                return value;

            // Both XML types expose InnerText, so XML-bound values reach the same switch as plain
            // strings.
            if (value is XmlAttribute)
                strParam = (value as XmlAttribute).InnerText;
            else if (value is XmlElement)
                strParam = (value as XmlElement).InnerText;
            else
                strParam = (value as String);

            // The match is exact and case-sensitive, so " 0" or "00" give the empty string.
            switch (strParam)
            {
                case "0":
                    returnText = CommonResource.StringResource.MrStr;
                    break;

                case "1":
                    returnText = CommonResource.StringResource.MsStr;
                    break;

                default:
                    returnText = "";
                    break;
            }

            return returnText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
