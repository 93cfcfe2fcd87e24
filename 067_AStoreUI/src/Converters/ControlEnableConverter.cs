/*
 * A multi-binding converter that enables or disables the element in values[0], depending on
 * whether values[1] holds non-empty text. values[1] may be an XML element, an XML attribute or a
 * string. Every path returns null, so the change happens only as a side effect on the element.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Xml;
using System.Windows.Controls;
using System.Globalization;

namespace AStoreUI.Converters
{
    /// <summary>
    /// 할인 정보가 있는 경우에만 할인 컨트롤을 동작시킵니다.
    /// </summary>
    public class ControlEnableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string strAppDiscountYn = string.Empty;

            // If either input is unset or null, the method stops before touching the element, and
            // its IsEnabled stays as it was.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }

            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            UIElement ui = values[0] as UIElement;

            if (values[1] is XmlElement)
            {
                strAppDiscountYn = ((XmlElement)values[1]).InnerText;
            }
            else if (values[1] is XmlAttribute)
            {
                strAppDiscountYn = ((XmlAttribute)values[1]).InnerText;
            }
            else
            {
                // Any other type is cast straight to string, which throws InvalidCastException for
                // non-string values.
                strAppDiscountYn = (string)values[1];
            }

            // Only emptiness is tested, so text such as "N" or "false" still enables the element.
            if (string.IsNullOrEmpty(strAppDiscountYn))
            {
                if (ui != null)
                {
                    ui.IsEnabled = false;
                }
            }
            else
            {
                if (ui != null)
                {
                    ui.IsEnabled = true;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
