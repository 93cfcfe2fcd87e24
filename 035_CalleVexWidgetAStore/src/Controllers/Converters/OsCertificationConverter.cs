/*
 * Shows an OS-certification icon on the Image bound as values[0] when values[1] is the text
 * "true". The icon path from CommonResource.StoreCommon.OsIcon is loaded into a BitmapImage, which
 * becomes the Image's source. The Image is collapsed otherwise, or when the path is empty. The
 * converter always returns null and acts only through these changes to the Image.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media.Imaging;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;


namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XMlElemnet 元가 유효하지 않을 경우 처리.
    /// </summary> 
    [ValueConversion(typeof(string), typeof(string))]
    public class OsCertificationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isOscd = false;
            if (values[0] == System.Windows.DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == System.Windows.DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }
            // values[1] must be a string. A boxed bool true gives null from the `as` cast, so
            // TryParse fails and the icon is collapsed.
            Boolean.TryParse(values[1] as string, out isOscd);

            // The hard cast throws InvalidCastException if values[0] is not an Image.
            System.Windows.Controls.Image sender = (System.Windows.Controls.Image)values[0];
            if (isOscd)
            {
                string osIcon = CommonResource.StoreCommon.OsIcon;

                if (String.IsNullOrEmpty(osIcon))
                {
                    sender.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    // A new bitmap is built on every conversion, with its properties set between
                    // BeginInit and EndInit.
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
                    bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    bitmap.UriSource = new Uri(osIcon, UriKind.RelativeOrAbsolute);
                    bitmap.EndInit();

                    sender.Visibility = System.Windows.Visibility.Visible;
                    sender.Source = bitmap;
                }
            }
            else
            {
                // Collapsing the Image leaves any earlier Source assigned, since only Visibility
                // changes.
                sender.Visibility = System.Windows.Visibility.Collapsed;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
