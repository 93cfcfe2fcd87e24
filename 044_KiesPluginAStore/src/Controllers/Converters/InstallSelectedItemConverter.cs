/*
 * Returns true when the bound collection holds at least one item that is not dimmed and whose
 * status is Installed or NotInstalled, and false otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    public class InstallSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty collection gives false.
            if (value != null)
            {
                foreach (var item in (System.Collections.IEnumerable)value)
                {
                    // Dimmed items are skipped; the inner loop tests the outer item, so a
                    // qualifying item returns true on its first inner pass.
                    if (!((Models.DownloadStatusItem)item).IsDimmed)
                    {
                        foreach (var selectedItem in (System.Collections.IEnumerable)value)
                        {
                            if (((Models.DownloadStatusItem)item).Status == SideLoadingStatus.Installed
                            || ((Models.DownloadStatusItem)item).Status == SideLoadingStatus.NotInstalled)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
