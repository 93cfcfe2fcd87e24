/*
 * Turns a bound file path into an optional DRM badge image. A badge is produced only when the
 * converter parameter is "DRM", the file exists and the shared DRMManager reports type 1 for it;
 * in every other case the result is null, so no badge is shown.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using CalleVex.Media.DRM;
using CalleVex.Media;

namespace CalleVex.Widget.ContentsManager
{
    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public class BinaryConverter : IValueConverter
    {
        /// <summary>
        /// Created once with the converter and queried again on every Convert call that passes the
        /// parameter check.
        /// </summary>
        private readonly DRMManager _DRMManager = new DRMManager();

        public object Convert(object value, Type targetType, 
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            if (value == System.Windows.DependencyProperty.UnsetValue ||
                value == null)
            {
                return null;
            }

            string path = value.ToString();
            if (!File.Exists(path))
            {
                return null;
            }

            BitmapImage imgSrc = null;

            // The DRM manager is consulted only when the parameter is "DRM", because &&
            // short-circuits; any other parameter or DRM type leaves imgSrc null.
            if (parameter.ToString().CompareTo("DRM") == 0 &&
                _DRMManager.GetDRMType(path) == 1)
            {
                imgSrc = new BitmapImage();
                imgSrc.BeginInit();
                imgSrc.UriSource = new Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/content_list_icon_DRM.png");
                imgSrc.EndInit();
            }

            return imgSrc;
        }

        public object ConvertBack(object value, Type targetType, 
                                  object parameter, 
                                  System.Globalization.CultureInfo culture)
        {
            // The reverse direction hands back the value's string form.
            return value.ToString();
        }
    }
}
