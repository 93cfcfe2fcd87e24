/*
 * Sets the Visibility of the element in values[0] by whether the price in values[1] parses to
 * zero, then returns null. The price text comes from an XmlElement or a string, and parsing
 * depends on AStoreStatic.CurrentGALSAREN. The string parameter "true" or "false" decides whether
 * a zero price shows or hides the element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Xml;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(object[]), typeof(object))]
    public class ZeroPriceVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string compareValue = string.Empty;
            double convertDouble = 0.0;

            if (values[0] == System.Windows.DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == System.Windows.DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            UIElement element = (UIElement)values[0];
            // Other value types leave compareValue empty and return null below, so the element
            // keeps its Visibility.
            if (values[1] is XmlElement)
            {
                compareValue = ((XmlElement)values[1]).InnerText;
            }

            if (values[1] is string)
            {
                compareValue = System.Convert.ToString(values[1]);
            }

            if (string.IsNullOrEmpty(compareValue))
            {
                return null;
            }

            // With a null GALSAREN nothing is parsed, so the price counts as zero.
            if (AStoreStatic.CurrentGALSAREN != null)
            {
                if (AStoreStatic.CurrentGALSAREN == "450")
                {
                    // Only GALSAREN "450" strips a leading ₩. For other codes, text with a symbol the
                    // invariant culture rejects fails to parse and counts as zero.
                    if (compareValue.IndexOf("₩").Equals(0))
                    {
                        compareValue = compareValue.Replace("₩", "");
                    }
                }
                // NumberStyles.Currency with the invariant culture accepts group separators, a
                // decimal point, parentheses and a leading sign, so "1,200.00" reads as 1200. A
                // failed parse leaves convertDouble at 0.
                double.TryParse(compareValue, NumberStyles.Currency, CultureInfo.InvariantCulture, out convertDouble);
            }

            // Example: parameter "true" with "₩0" under GALSAREN "450" strips to "0", parses to 0
            // and shows the element. The same parameter with "1,200" collapses it.
            if (convertDouble == 0.0)
            {
                // bool.Parse is case-insensitive but throws for a null or non-boolean parameter.
                // The parameter is parsed only after a non-empty price has been read.
                if (bool.Parse((string)parameter))
                {
                    element.Visibility = Visibility.Visible;
                }
                else
                {
                    element.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (bool.Parse((string)parameter))
                {
                    element.Visibility = Visibility.Collapsed;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }
            
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
