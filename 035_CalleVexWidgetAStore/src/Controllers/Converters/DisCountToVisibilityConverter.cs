/*
 * Sets the Visibility of the bound element itself as a side effect and always returns null.
 * value[0] is the element, and value[1] to value[3] are XmlElements whose text is read as
 * purchased, downloaded and package flags. Under the "ViewMyCoupon" parameter the element is shown
 * only for a purchased item that is neither downloaded nor a package. Any other parameter leaves
 * the element untouched.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XMlElemnet 元가 유효하지 않을 경우 처리.
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(Object))]
    public class DisCountToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isPurchased = false;
            bool isDownload = false;
            bool isPackage = false;

            if (value[0] == System.Windows.DependencyProperty.UnsetValue || value[1] == null)
            {
                return null;
            }

            if (value[1] == System.Windows.DependencyProperty.UnsetValue || value[1] == null)
            {
                return null;
            }

            // TryParse leaves the flag false for text other than true or false in any case, so "1"
            // or "Y" counts as not purchased. The cast throws if value[1] is not an XmlElement.
            Boolean.TryParse((((XmlElement)value[1]).InnerText), out isPurchased);


            if (value[2] == System.Windows.DependencyProperty.UnsetValue || value[2] == null)
            {
                return null;
            }

            Boolean.TryParse((((XmlElement)value[2]).InnerText), out isDownload);

            if (value[3] == System.Windows.DependencyProperty.UnsetValue || value[3] == null)
            {
                return null;
            }

            Boolean.TryParse((((XmlElement)value[3]).InnerText), out isPackage);

            // The `as` cast yields null for a missing or non-UIElement value, and the null checks
            // below then skip the assignment.
            UIElement element = value[0] as UIElement;
        
            // For example, purchased "true", downloaded "false" and package "false" give Visible,
            // while purchased "true" with downloaded "true" gives Collapsed.
            switch ((string)parameter)
            {
                case "ViewMyCoupon":
                    if (isPurchased && !isDownload && !isPackage)
                    {
                        if (element != null)
                            element.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
						if (element != null)
							element.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    break;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
