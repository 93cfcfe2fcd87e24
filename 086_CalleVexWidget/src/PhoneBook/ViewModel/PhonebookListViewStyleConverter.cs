/*
 * Passes a bound list-view style through unchanged and falls back to `List` for anything that
 * cannot be unboxed as `WidgetListViewStyle`.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    public class PhonebookListViewStyleConverter : IValueConverter
    {
        #region Converter
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null value or another boxed type makes this unboxing throw, and the catch then
                // returns `List`.
                WidgetListViewStyle sty = (WidgetListViewStyle)value;
                return sty;
            }
            catch
            {
                return WidgetListViewStyle.List;
            }
        }

        /// <summary>
        /// Always returns an empty string, whatever value is converted back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
        #endregion
    }
}
