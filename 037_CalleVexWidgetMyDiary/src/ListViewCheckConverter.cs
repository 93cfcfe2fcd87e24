/*
 * Turns a list item style into a bool for a view-mode toggle, true only when the style matches the
 * parameter: ThumnailItem with "ThumbnailView", or ListItem with "ListView".
 */
using CalleVex.Widget.MyDiary.ViewModel;
using System;
using System.Windows.Data;

namespace CalleVex.Widget.MyDiary
{
    public class ListViewCheckConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            if ((MyDiaryListItemStyle)value == MyDiaryListItemStyle.ThumnailItem)
            {
                // The parameter must be passed as a string to match; a null parameter throws here,
                // since this method has no catch.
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
            // Any other style returns false for every parameter.
            return false;
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
