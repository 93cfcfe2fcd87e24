/*
 * Picks a text brush that contrasts with a background brush: dark solid colours get white text and
 * lighter ones get black text.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace CalleVex.Widget.MyDiary
{
    public class DecoTextColorConverter : IValueConverter
    {
        private bool IsBlack(SolidColorBrush color)      //Black인지 체크
        {
            // The channel sum ranges from 0 to 765 and alpha is ignored. Example: (100,100,100)
            // sums to 300, below 350, so White is returned; (200,200,200) sums to 600 and yields
            // Black.
            var colorTotal = color.Color.R + color.Color.G + color.Color.B;
            if (colorTotal < 350)  //임의로 350이하면 usingWhite한다.
                return true;
            return false;
        }

        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                var paramBrush = (Brush)value;
                // The value must be a SolidColorBrush; any other brush fails this cast and goes to
                // the catch block.
                if (IsBlack((SolidColorBrush)paramBrush))  //블랙컬러가 아니면 블랙색상 Usng
                    return Brushes.White;
                return Brushes.Black;
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
