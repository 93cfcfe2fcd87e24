/*
 * Hides the element in value[0] when the count text in the XML element value[1] is "0" or empty,
 * and shows it otherwise, returning null after setting Visibility directly.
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
    /// 목록 개수가 0일때 화면에 보여주는 Visibility를 설정합니다.
    /// </summary>
    public class ItemsCountToNoneVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            UIElement ui = value[0] as UIElement;
            // A missing target, or one that is not a UIElement, returns early without reading the
            // count.
            if (ui == null) return null;

            // Once non-null, value[1] must be an XmlElement; a string or attribute throws
            // InvalidCastException at the cast below.
            if (value[1] == DependencyProperty.UnsetValue || value[1] == null)
                return null;

            //목록 총 개수
            if (((XmlElement)value[1]).InnerText == "0" || ((XmlElement)value[1]).InnerText == "")
            {
                // Only the exact strings "0" and "" collapse the element; text such as "00" or "
                // 0" leaves it Visible.
                ui.Visibility = Visibility.Collapsed;
            }
            else
            {
                ui.Visibility = Visibility.Visible;
            }

            return null;
        }
        
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}
