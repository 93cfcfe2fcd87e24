/*
 * Loads a picture into the Image element passed as value[0] from a source in value[1], which may
 * be an XML element's text, a string or a Uri. Both are handed to
 * BitmapFactory.UriToBitmapImageApplyLoading. Every path returns null, so the work happens only
 * inside that call.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Shell;
using System.Xml;
using System.Windows.Controls;
using System.Globalization;
using AStoreUI.Common;

namespace AStoreUI.Converters
{
    public class UriToBitmapImageConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {

            if (Validation(value[0]))
            {
                return null;
            }

            if (Validation(value[1]))
            {
                return null;
            }

            // A direct cast is used, so a value[0] that is not an Image throws
            // InvalidCastException.
            Image img = (Image)value[0];

            if (img == null) return null;

            
            BitmapFactory bitmapFactory = new BitmapFactory();
            
            string imgUri;

            if (value[1] is XmlElement)
            {

                imgUri = ((XmlElement)value[1]).InnerText;

                if (string.IsNullOrEmpty(imgUri)) return null;

                // The text is parsed as relative or absolute; an invalid URI string makes the Uri
                // constructor throw UriFormatException.
                bitmapFactory.UriToBitmapImageApplyLoading(img, new Uri(imgUri, UriKind.RelativeOrAbsolute));

            }

            else if(value[1] is string)
            {

                imgUri = (string)value[1];

                if (string.IsNullOrEmpty(imgUri)) return null;

                bitmapFactory.UriToBitmapImageApplyLoading(img, new Uri(imgUri, UriKind.RelativeOrAbsolute));
            }
            else
            {
                // Anything that is neither XML nor a string is cast to Uri, which throws for other
                // types.
                Uri uri = (Uri)value[1];

                if (uri == null) return null;

                bitmapFactory.UriToBitmapImageApplyLoading(img, uri);
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Returns true when the value cannot be used (unset or null), so callers stop on true.
        /// </summary>
        public bool Validation(object obj)
        {
            if (obj == DependencyProperty.UnsetValue || obj == null)
            {
                return true;
            }
            return false;
        }
    }
}
