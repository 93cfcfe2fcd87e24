/*
 * Returns true when the list item style matches the view tag in the parameter: ThumnailItem with
 * "ThumbnailView", ListItem with "ListView". For any one style, at most one of those two tags
 * yields true.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Widget.MyDiary.ViewModel;

namespace CalleVex.Widget.MyDiary
{
    public class ThumnailViewCheckConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            // Unboxing a null value, or one that is not a MyDiaryListItemStyle, throws here, since
            // no catch guards this method.
            if ((MyDiaryListItemStyle)value == MyDiaryListItemStyle.ThumnailItem)
            {
                if (param.Equals("ThumbnailView"))
                {
                    return true;
                }
                return false;
            }
            if ((MyDiaryListItemStyle)value == MyDiaryListItemStyle.ListItem)
            {
                if (param.Equals("ListView"))
                {
                    return true;
                }
                return false;
            }
            // Styles other than the two above give false for any parameter.
            return false;
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
