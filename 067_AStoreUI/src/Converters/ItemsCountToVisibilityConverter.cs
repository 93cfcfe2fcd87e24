/*
 * The inverse of the empty-list rule: the element in value[0] becomes Visible when the XML count
 * in value[1] reads "0" or is empty, and Collapsed for any other text. Visibility is set directly
 * on the element and null is returned.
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
    /// 목록 개수에 따라 화면에 보여주는 Visibility를 설정합니다.
    /// </summary>
    public class ItemsCountToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            UIElement ui = value[0] as UIElement;
            // A missing target, or one that is not a UIElement, returns early without reading the
            // count.
            if (ui == null) return null;

            if (value[1] == DependencyProperty.UnsetValue || value[1] == null)
                return null;

            //목록 총 개수
            if (((XmlElement)value[1]).InnerText == "0" || ((XmlElement)value[1]).InnerText == "")
            {
                // Only the exact strings "0" and "" count as empty; for example, "00" is treated
                // as a non-empty list.
                ui.Visibility = Visibility.Visible;
            }
            else
            {
                // Any other text, including non-numeric text, collapses the element.
                ui.Visibility = Visibility.Collapsed;
            }

            return null;
        }
        
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
