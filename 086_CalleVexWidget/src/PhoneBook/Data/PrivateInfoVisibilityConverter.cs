/*
 * Multi-binding converter that hides a private-info area when it has nothing to show. It returns
 * Collapsed only when values 0 and 1 are false and values 2 to 5 are all zero or less, and Visible
 * in every other case.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CalleVex.Widget.PhoneBook.Data
{
    public class PrivateInfoVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility lvisible = Visibility.Visible;
            // An empty array gives Visible. Otherwise values 0 and 1 must be bool and values 2 to
            // 5 must be int. Because of short-circuiting, values after the first one that fails
            // its test are never cast. For example, (false,false,0,0,-1,0) gives Collapsed and
            // (false,false,0,1,0,0) gives Visible.
            if (values.Length > 0)
            {
                if (((bool) values[0]).Equals(false) &&
                    ((bool) values[1]).Equals(false) &&
                    ((int) values[2] > 0).Equals(false) &&
                    ((int) values[3] > 0).Equals(false) &&
                    ((int) values[4] > 0).Equals(false) &&
                    ((int) values[5] > 0).Equals(false))
                {
                    lvisible = Visibility.Collapsed;
                }
            }
            return lvisible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
