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
                var itemList = values[0] as List<IWifiBackupItem>;

                var name = values[1].ToString();
                // The converter parameter must name an ItemStatus member; otherwise Enum.Parse
                // throws and the catch returns Collapsed.
                var status = (ItemStatus)Enum.Parse(typeof(ItemStatus), parameter.ToString());

                if (itemList != null)
                {
                    foreach (var item in itemList)
                    {
                        // This writes to the bound items themselves, so after one pass WaitingSkip
                        // and Skip items stay Complete for every later reader.
                        if (item.WifiBackupStatus == ItemStatus.WaitingSkip)
                            item.WifiBackupStatus = ItemStatus.Complete;
                        if (item.WifiBackupStatus == ItemStatus.Skip)
                            item.WifiBackupStatus = ItemStatus.Complete;
                        if (item.WifiBackupStatus == ItemStatus.Complete)
                            item.WifiBackupStatus = ItemStatus.Complete;

                        // Visible only when one item matches both the resource name and the
                        // requested status; Skip or WaitingSkip as the parameter can then never
                        // match.
                        if (item.ItemResource.ToString().Equals(name.ToString()) && item.WifiBackupStatus.ToString().Equals(status.ToString()))
                        {
                            return Visibility.Visible;
                        }
                    }
                }
                return Visibility.Collapsed;

            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
