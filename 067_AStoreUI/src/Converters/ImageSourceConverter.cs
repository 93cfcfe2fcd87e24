/*
 * Turns a bound image address into a BitmapImage for XAML bindings. The address is either a string
 * or an XmlElement whose inner text is the address; other value types pass through unchanged, and
 * an empty address gives null.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;
using System.Net.Cache;
using System.Xml;
using CalleVex.Common.Util;

namespace AStoreUI.Converters
{
    /// <summary>
    /// Xaml Binding에 쓰인다.
    /// </summary>    
    public class ImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is String) == false && (value is XmlElement) == false)
                return value;

            String imageURI;
            if (value is XmlElement)
            {
                imageURI = ((XmlElement)value).InnerText;
            }
            else
            {
                imageURI = (String)value;
            }


            if (!string.IsNullOrEmpty(imageURI))
            {
                BitmapImage bit = new BitmapImage();
                bit.BeginInit();
                // Uses the default cache level, so a repeated address can be served from the
                // cache. IgnoreColorProfile skips embedded color profiles.
                bit.UriCachePolicy = new RequestCachePolicy(
                             System.Net.Cache.RequestCacheLevel.Default);
                bit.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // RelativeOrAbsolute accepts a relative path instead of throwing.
                bit.UriSource = new Uri(imageURI, UriKind.RelativeOrAbsolute);
                bit.EndInit();
                return bit;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Binding is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
