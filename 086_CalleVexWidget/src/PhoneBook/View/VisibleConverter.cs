/*
 * Turns an integer view-type value into WPF visibility for data bindings: only 2 shows the
 * element, and any other value, including a non-int, collapses it. Converting back gives true for
 * Visible and false for Hidden or Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Controls; 
using System.Windows.Data;

namespace CalleVex.Widget.PhoneBook.View
{
    public class VisibleConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            // Starts at 0, so null or a boxed non-int such as the string "2" ends up Collapsed.
            int _viewType = 0;

            if (value is int)
            {
                _viewType = (int)value;
            }

            if (_viewType == 2)
            {
                return Visibility.Visible; 
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            // An unboxing cast, so a value that is not a Visibility throws InvalidCastException.
            Visibility visible = (Visibility)value;
            if (visible == Visibility.Visible)
            {
                return true;
            }
            else
            {
                return false;
            } 
        }

        #endregion IValueConverter Members
    }
}
