/*
 * Decides whether an element shows for one resource: Visible when the bound list holds an item
 * whose ItemResource text matches the bound name and whose status, after the folding below, equals
 * the status named by the converter parameter, and Collapsed otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using Kies.Interface.MainUI;

namespace Kies.Common.MainUI.Converter
{

    public class AllStatusVisbilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // If values[0] is not a List<IWifiBackupItem>, itemList is null and the loop is
                // skipped, giving Collapsed.
                var itemList = values[0] as List<IWifiBackupItem>;

                var name = values[1].ToString();
                // A null or unrecognized parameter throws here and ends in the catch, giving
                // Collapsed.
                var status = (ItemStatus)Enum.Parse(typeof(ItemStatus), parameter.ToString());

                if (itemList != null)
                {
                    foreach (var item in itemList)
                    {
                        // WaitingSkip and Skip items count as Complete here; the bound items keep
                        // their own status.
                        var itemStatus = item.WifiBackupStatus;
                        if (itemStatus == ItemStatus.WaitingSkip)
                            itemStatus = ItemStatus.Complete;
                        if (itemStatus == ItemStatus.Skip)
                            itemStatus = ItemStatus.Complete;
                        if (itemStatus == ItemStatus.Complete)
                            itemStatus = ItemStatus.Complete;

                        // Both sides are compared as strings, ordinal and case-sensitive; the
                        // first matching item returns at once.
                        if (item.ItemResource.ToString().Equals(name.ToString()) && itemStatus.ToString().Equals(status.ToString()))
                        {
                            return Visibility.Visible;
                        }
                    }
                }
                return Visibility.Collapsed;

            }
            catch (Exception)
            {
                // Any exception, such as fewer than two values or a null name, yields Collapsed
                // instead of propagating.
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way binding is supported.
            throw new NotSupportedException();
        }
    }
}
