using System;
using System.Globalization;
using System.Windows.Data;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// Turns the store's current page number (counted from 1) into the index of its button in the
    /// paging list; a value that is no number selects nothing (-1).
    /// </summary>
    public class CurrentPagingNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int page;
            return value != null && int.TryParse(value.ToString(), out page) ? page - 1 : -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int ? ((int)value + 1).ToString() : null;
        }
    }
}
