/*
 * Shows the lock image when the bound value is true and collapses it otherwise, and converts back
 * by treating Visible as true.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CalleVex.Widget.Calendar.Helper
{
    /// <summary>
    /// CalendarEventView의 Lock 이미지를 나타내는Convert.
    /// </summary>
    public class LockImageConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            if (value is Boolean)
            {
                Boolean check = (Boolean)value;
                if (check)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            // Null or non-Boolean input also collapses the image.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            Visibility vis = (Visibility)value;
            // Visible is the zero member of Visibility, so only Visible maps back to true, while
            // Hidden and Collapsed give false.
            if ((int)vis == 0)
            {
                return true;
            }
            return false;
        }
    }

}
