/*
 * Sets a UIElement's Visibility directly as a side effect of a multi-binding, and always returns
 * null as the bound value. values[0] is the element and values[1] is the flag, read from an
 * XmlElement's inner text, a bool or a string. The string parameter decides whether a true flag
 * shows the element or hides it. ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;
using System.Xml;

namespace Kies.Plugin.StoreLib.Converters
{
    public class ElementVisibleConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool falg = true;
            bool boolValue = false;
            string stringValue = string.Empty;

            // If either value is unset or null, the method returns before touching the element, so
            // its current visibility stays as it is.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            if (values[1] is XmlElement)
            {
                stringValue = ((XmlElement)(values[1])).InnerText;
            }
            else if (values[1] is bool)
            {
                if ((bool)(values[1]))
                {
                    stringValue = "true";
                }
                else
                {
                    stringValue = "false";
                }
            }
            else
            {
                // Any other type gives null here, and TryParse of null leaves boolValue false.
                stringValue = values[1] as string;
            }

            // The TryParse result is ignored, so text that is not a bool, such as "yes", counts as
            // false.
            bool.TryParse(stringValue, out boolValue);

            UIElement element = (UIElement)values[0];
            // With parameter "False", a true flag collapses the element and a false flag shows it.
            // For example, an XmlElement whose inner text is "true" plus parameter "False" gives
            // Collapsed.
            bool boolParam = Boolean.Parse((string)parameter);
            if (boolParam == false)
            {
                if (boolValue)
                {
                    element.Visibility = Visibility.Collapsed;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }
            else if (boolParam == falg)
            {
                if (boolValue)
                {

                    element.Visibility = Visibility.Visible;
                }

                else
                {
                    element.Visibility = Visibility.Collapsed;
                }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion IMultiValueConverter Members
    }

}
