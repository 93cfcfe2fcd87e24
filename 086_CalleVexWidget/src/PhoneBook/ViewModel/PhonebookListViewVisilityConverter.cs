/*
 * Decides whether a list view is shown from two bound values: the current `WidgetListViewStyle`
 * and the view's name. The list view `ui_lsvListView` is visible for every style except `Card`,
 * and `ui_lsvListViewCard` is visible only for `Card`, so just one of the two shows at a time.
 */
using System;
using System.Windows.Data;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    public class PhonebookListViewVisilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Stays `Visible` for names that match neither view, unless reading the inputs failed.
            Visibility result = Visibility.Visible;

            // A `values[0]` that is not a style leaves this at the enum's default value.
            WidgetListViewStyle sty = default(WidgetListViewStyle);
            try
            {
                if (values[0] is WidgetListViewStyle)
                {
                    sty = (WidgetListViewStyle)values[0];
                }
            }
            catch
            {
                // Reached only when `values` has no elements. The type check itself does not throw
                // for a wrong type.
                result = Visibility.Collapsed;
            }
 
            string lvname = string.Empty;
            try
            {
                // A non-string or a missing second value leads to the catch. There the name
                // becomes empty, so neither branch below matches and `Collapsed` stands.
                lvname = (string)values[1];
            }
            catch
            {
                lvname = string.Empty;
                result = Visibility.Collapsed;
            }
 
            // Example: values {Card, "ui_lsvListView"} gives Collapsed, and {Card,
            // "ui_lsvListViewCard"} gives Visible.
            if (lvname.Equals("ui_lsvListView"))
            {
                if (sty == WidgetListViewStyle.Card)
                {
                    result = Visibility.Collapsed;
                }
                else
                {
                    result = Visibility.Visible;
                }
            }
            else if (lvname.Equals("ui_lsvListViewCard"))
            {
                if (sty == WidgetListViewStyle.Card)
                {
                    result = Visibility.Visible;
                }
                else
                {
                    result = Visibility.Collapsed;
                }
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
