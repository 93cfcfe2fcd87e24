/*
 * Collapses the bound element when the DiaryType is Today and makes it Visible for every other
 * DiaryType.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary
{
    public class ThumnailViewConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            // A null or non-DiaryType value throws on unboxing, since there is no catch.
            if ((DiaryType)value == DiaryType.Today)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
