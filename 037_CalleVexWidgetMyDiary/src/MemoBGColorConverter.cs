/*
 * Chooses a memo's background brush: the brush passed as the converter parameter, replaced by
 * opaque white when the decoration type is Picture.
 */
using System;
using CalleVex.Common.Data;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace CalleVex.Widget.MyDiary
{
    public class MemoBGColorConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                var decoType = (DecoType)value;
                // The parameter must be a Brush object, such as a resource reference; a plain
                // string parameter from XAML fails this cast and drops into the catch block.
                var paramBrush = (Brush)param;
                if (decoType == DecoType.Picture)
                {
                    // A new brush is built on each call, so the brush passed in is never modified.
                    paramBrush = new SolidColorBrush(Color.FromRgb(255, 255, 255));  //타입이 Picture이면 흰색을 반환
                }
                return paramBrush;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
