/*
 * Picks one of four packed image resources for a multi-binding. The first bound value chooses
 * between the "file" and "time" image sets, and the second chooses the normal or selected image in
 * that set. A new BitmapImage is built on each call, and converting back is refused.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;


namespace Kies.UI.Util
{
    public class DRMStateSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BitmapImage bitmap;
            // values[0] must be a boxed long and values[1] a boxed bool, or these casts throw. Any
            // first value other than 1, such as 0 or 2, takes the "time" branch below.
            if ((long)values[0] == 1)
            {
                // False picks the normal image and true picks the selected one; the same rule
                // holds in the other branch.
                if (!(bool)values[1])
                {
                    bitmap = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Common/music_drm_file.png"));
                }
                else
                {
                    bitmap = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Common/music_drm_file_selecte.png"));
                }
            }
            else
            {
                if (!(bool)values[1])
                {
                    bitmap = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Common/music_drm_time.png"));
                }
                else
                {
                    bitmap = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Common/music_drm_time_select.png"));
                }
            }
            return bitmap;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported, so a two-way binding that reaches here throws.
            throw new NotSupportedException();
        }
    }
}
