/*
 * Returns false while any item in the bound collection is still in the Sideloading, Download,
 * Install or Ready status, and true otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    public class DownloadSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty collection gives true; the scan stops at the first busy item it
            // finds.
            if (value != null)
            {
                foreach (Models.DownloadStatusItem item in (System.Collections.IEnumerable)value)
                {
                    if (item.Status == SideLoadingStatus.Sideloading
                        || item.Status == SideLoadingStatus.Download
                        || item.Status == SideLoadingStatus.Install
                        || item.Status == SideLoadingStatus.Ready)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// ConvertBack hands the value back as is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
