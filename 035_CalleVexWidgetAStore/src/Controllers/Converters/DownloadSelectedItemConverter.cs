/*
 * Returns false while any item in the bound collection is sideloading, downloading or installing.
 * It returns true otherwise, including for a null or empty collection.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    public class DownloadSelectedItemConverter:IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Each element is cast to DownloadStatusItem, so an element of any other type
                // throws InvalidCastException. The loop stops at the first busy item.
                foreach (DownloadStatusItem item in (IEnumerable)value)
                {
                    if ((item.Status == SideLoadingStatus.Sideloading) || (item.Status == SideLoadingStatus.Download) || (item.Status == SideLoadingStatus.Install))
                    {
                        return false;
                    }
                }
            }

            return true;
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
