/*
 * Collects the bound XML nodes into a dictionary keyed by node name, with each node's inner text
 * as the value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using System.Windows;
using System.Windows.Data;
using System.Xml;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(object[]), typeof(Dictionary<string, string>))]
    public class XmlDataProviderParametersConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string returnValue = String.Empty;
            Dictionary<string, string> comparer = new Dictionary<string, string>();

            foreach (var value in values)
            {
                // Values that are not XmlLinkedNode, such as strings, null or unset values, are
                // skipped. If none are left the result is an empty dictionary.
                if (value is XmlLinkedNode)
                {
                    XmlLinkedNode node = (XmlLinkedNode)value;
                    // Dictionary.Add throws ArgumentException when two bound nodes share a name.
                    comparer.Add(node.Name, node.InnerText);
                }
            }

            return comparer;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
