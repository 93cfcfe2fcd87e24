using System;
using System.Globalization;
using System.Windows.Data;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Turns the store's current page number (currPageNo, counted from 1) into the index of its
    /// button in the paging list; a value that is no number selects nothing (-1). The AStore UI
    /// (067) and the AStore widget (035) page through it.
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
