/*
 * Reformats price text for display according to AStoreStatic.CurrentGALSAREN rather than the
 * binding culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    /// <summary>
    /// Reformats a price given as a string or XmlElement by current GALSAREN. Codes not listed, or a
    /// null GALSAREN, return the text unchanged.
    /// </summary>
    public class PriceConverterForCountry : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string compareValue = string.Empty;
            double convertDouble = 0.0;

            if (value == System.Windows.DependencyProperty.UnsetValue || value == null)
            {
                return null;
            }

            // Only XmlElement inner text and strings are read. Any other value type leaves
            // compareValue empty and returns null below.
            if (value is System.Xml.XmlElement)
            {
                compareValue = ((System.Xml.XmlElement)value).InnerText;
            }

            if (value is string)
            {
                compareValue = System.Convert.ToString(value);
            }

            if (string.IsNullOrEmpty(compareValue))
            {
                return null;
            }

            if (AStoreStatic.CurrentGALSAREN != null)
            {
                switch (AStoreStatic.CurrentGALSAREN)
                {
                    case "730":
                    case "515":
                    case "510":
                    case "452":
                        // A failed parse leaves convertDouble at 0, so unparseable text becomes
                        // "0". Example: "1,200.50" parses to 1200.5, and "{0:G}" prints "1200.5"
                        // without the group separator. No provider is passed, so the output uses
                        // the thread's current culture.
                        double.TryParse(compareValue,
                            NumberStyles.Currency,
                            CultureInfo.InvariantCulture,
                            out convertDouble);
                        compareValue = string.Format("{0:G}", convertDouble);
                        break;
                    case "450":
                        // Only a leading ₩ triggers the removal, but Replace then strips every ₩
                        // in the text.
                        if (compareValue.IndexOf("₩").Equals(0))
                            compareValue = compareValue.Replace("₩", "");

                        double.TryParse(compareValue,
                             NumberStyles.Currency,
                             CultureInfo.InvariantCulture,
                             out convertDouble);
                        // The number is formatted as ko-kr currency and the symbol is removed
                        // again. Example: "₩12000" parses to 12000 and is returned as "12,000".
                        compareValue = String.Format(CultureInfo.GetCultureInfo("ko-kr"),
                            "{0:C}", convertDouble).Replace("₩", "");
                        break;
                    default:
                        break;
                }
            }
            return compareValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack returns the value unchanged.
            return value;
        }

        #endregion
    }
}
