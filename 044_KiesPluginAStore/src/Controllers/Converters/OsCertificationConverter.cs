/*
 * Multi-binding converter that shows an OS icon in the Image passed as values[0] when values[1] is
 * the text "true". The picture is loaded from the URI in StoreCommon.OsIcon.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class OsCertificationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            bool content = false;
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            // The as cast turns any non-string input into null, which TryParse treats as false, so
            // the image is hidden.
            bool.TryParse(values[1] as string, out content);

            Image imgsmallIcon = (Image)values[0];
            if (content)
            {
                string imgString = Models.CommonResource.StoreCommon.OsIcon;
                // An empty icon string hides the image instead of building a bitmap from it.
                if (string.IsNullOrEmpty(imgString))
                {
                    imgsmallIcon.Visibility = Visibility.Hidden;
                }
                else
                {
                    BitmapImage imgSmallIcon = new BitmapImage();                    
                    // BitmapImage properties can only be set between BeginInit and EndInit.
                    // IgnoreColorProfile skips embedded colour profiles, and RelativeOrAbsolute
                    // lets OsIcon be either form of URI.
                    imgSmallIcon.BeginInit();                    
                    imgSmallIcon.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
                    imgSmallIcon.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    imgSmallIcon.UriSource = new System.Uri(imgString, System.UriKind.RelativeOrAbsolute);
                    imgSmallIcon.EndInit();
                    imgsmallIcon.Visibility = Visibility.Visible;
                    imgsmallIcon.Source = imgSmallIcon;
                }
            }
            else
            {
                imgsmallIcon.Visibility = Visibility.Hidden;
            }

            // The result is applied to the Image directly, so the return value is null.
            return null;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
