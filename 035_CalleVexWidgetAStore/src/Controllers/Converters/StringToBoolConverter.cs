/*
 * Converts the text of a string, XmlElement or XmlAttribute to a bool for an IsEnabled binding,
 * and empty text gives false. Other types, including null, are returned unchanged. ConvertBack
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Xml;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XML string or XMlElemnet 을 Bool 기반으로 변환해 줌.
    /// `ImageCommandButton`의 IsEnabled에 사용 됨. 
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;

            String strChkValue = String.Empty;

            if (value is XmlElement)
                strChkValue = (value as XmlElement).InnerText;
            else if (value is XmlAttribute)
                strChkValue = (value as XmlAttribute).InnerText;
            else if (value is String)
                strChkValue = (string)value;
            else
                return value;


            // Lowercasing does not affect emptiness, so this only tests for empty text.
            // Boolean.Parse accepts true or false in any case with surrounding whitespace, but
            // other text such as "1" or "yes" throws FormatException.
            if (!String.IsNullOrEmpty(strChkValue.ToLower()))
            {
                result = Boolean.Parse(strChkValue);
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //XML 값 변경은 이 버전에서 지원하지 않음.
            throw new NotSupportedException();
        }
    }
}
