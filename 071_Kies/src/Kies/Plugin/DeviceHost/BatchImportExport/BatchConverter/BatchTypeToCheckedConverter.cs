/*
 * Two-way converter for the checked state of one service type inside an
 * ObservableCollection<BatchItem>. Convert reads the state through BatchConverterUtil and also
 * remembers the collection in a field. ConvertBack writes into that remembered collection, so it
 * only works after a Convert, and an instance shared by several bindings acts on the last
 * collection it saw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using System.Collections.ObjectModel;
using Kies.Interface.Framework;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
    public class BatchTypeToCheckedConverter : IValueConverter
    {
        /// <summary>
        /// Holds the collection from the most recent successful Convert; ConvertBack returns null
        /// while it is unset.
        /// </summary>
        private object items;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is ObservableCollection<BatchItem>))
            {
                return false;
            }

            items = value;

            return BatchConverterUtil.GetValue(value, parameter, StateValue.Checked);
        }

        /// <summary>
        /// Finds the first item of the given type, then removes it, updates it and reinserts it at
        /// the same index. The ObservableCollection therefore raises change notifications for that
        /// item, and the same collection is returned as the new source value. If no item matches,
        /// srcItem stays null, IndexOf yields -1, and the collection is returned unchanged.
        /// </summary>
        private ObservableCollection<BatchItem> SetItem(object value, BatchServiceType type)
        {
            BatchItem srcItem = null;

            foreach (BatchItem item in (ObservableCollection<BatchItem>)items)
            {
                if (item.ItemType == type)
                {
                    srcItem = item;
                    break;
                }
            }

            int index = ((ObservableCollection<BatchItem>)items).IndexOf(srcItem);
            if (index >= 0)
            { 
                ((ObservableCollection<BatchItem>)items).Remove(srcItem);
                // The incoming value must be a bool; any other type throws InvalidCastException.
                srcItem.ItemChecked = (bool)value;
                ((ObservableCollection<BatchItem>)items).Insert(index, srcItem);
            }

            return (ObservableCollection<BatchItem>)items;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (items == null || !(items is ObservableCollection<BatchItem>))
            {
                return null;
            }

            return SetItem(value, BatchConverterUtil.GetType(parameter));

        }
    }
}
