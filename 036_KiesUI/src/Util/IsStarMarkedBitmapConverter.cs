/*
 * Turns a boolean star-marked flag into a favorite icon image from the Kies.Theme assembly for WPF
 * binding. The binding parameter chooses the icon set, and a non-string parameter gives the photo
 * dimmed icon whatever the value. Conversion works in one direction only.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Kies.UI.Util
{
   public class IsStarMarkedBitmapConverter : IValueConverter
   {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ImageSource Bitmap;

            if (parameter is string)
            {
                if (((string)parameter).Equals("Photo"))
                {
                    // The value is unboxed as bool, so null or any other type throws; false gives
                    // favorite_nor and true gives favorite_dim.
                    if (!(bool)value)
                        Bitmap = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Photo/favorite_nor.png", UriKind.RelativeOrAbsolute));
                    else
                        Bitmap = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Photo/favorite_dim.png", UriKind.RelativeOrAbsolute));
                    return Bitmap;
                }
                else
                {
                    // Any other string lands here, including "photo" or an empty string, because
                    // Equals compares case-sensitively.
                    if (!(bool)value)
                        Bitmap = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Video/favorite_nor.png", UriKind.RelativeOrAbsolute));
                    else
                        Bitmap = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Video/favorite_dim.png", UriKind.RelativeOrAbsolute));
                    return Bitmap;
                }
            }
            else
            {
                // A null or non-string parameter ends here without reading the value.
                BitmapImage bitmapImg = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Photo/favorite_dim.png", UriKind.RelativeOrAbsolute));
                Bitmap = bitmapImg;
                return bitmapImg;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding a new value back to the source throws here.
            throw new NotImplementedException();
        }
    }
}
