/*
 * Packs an image URL and its alternate text from two bindings into a two-element string array,
 * taking each from an XML element's InnerText or from a plain string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Shell;
using System.Xml;
using System.Windows.Controls;
using System.Globalization;

namespace AStoreUI.Converters
{
    public class MultiWishItemConverter : IMultiValueConverter
    {
        # region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string imgURL = string.Empty;
            string imgAlt = string.Empty;

            // Index 0 holds the URL and index 1 the alt text; the array always has length 2, even
            // when the inputs are missing.
            string[] itm = new string[2];

            try
            {
                // Other types, including null or unset values, are skipped and leave the empty
                // string; the catch also absorbs the index error when fewer than two values are
                // bound.
                if (values[0] is XmlElement)
                {
                    imgURL = ((XmlElement)values[0]).InnerText;
                }
                else if (values[0] is string)
                {
                    imgURL = (string)values[0];
                }

                if (values[1] is XmlElement)
                {
                    imgAlt = ((XmlElement)values[1]).InnerText;
                }
                else if (values[1] is string)
                {
                    imgAlt = (string)values[1];
                }
            }
            catch { }

            itm[0] = imgURL;
            itm[1] = imgAlt ;
            
            // ConvertBack returns null, so this packing works one way only.
            return itm;        
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

    }
}
