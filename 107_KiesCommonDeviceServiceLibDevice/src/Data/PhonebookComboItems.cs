using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using TelNumbers = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Combo item for phonebook UI. It has type like "Others"
    /// </summary>
    public class pbComboItem : ICloneable, INotifyPropertyChanged
    {
        private string _itemName = string.Empty;

        public pbComboItem() { }

        /// <summary>
        /// isEnable is accepted but never stored.
        /// </summary>
        public pbComboItem(string itemName, int itemValue, TypeCategory icon, bool isEnable, string itemCategory)
        {
            ItemName = itemName;
            ItemValue = itemValue;
            Icon = icon;
            Category = itemCategory;
        }

        public pbComboItem(string itemName, int itemValue, TypeCategory icon, bool isEnable)
        {
            ItemName = itemName;
            ItemValue = itemValue;
            Icon = icon;
        }

        public string ItemName
        {
            get { return _itemName; }
            set 
            {
                // The change event fires only when the value really differs.
                if (ItemName != value)
                {
                    _itemName = value;
                    // call event
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ItemName"));
                }
            }
        }

        public int ItemValue { get; set; }

        public TypeCategory Icon { get; set; }

        public string Category { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Implementation of INotifyPropertyChanged
    }

    /// <summary>
    /// List of pbComboItem. It is for phonebook UI.
    /// </summary>
    public class pbComboItems : ObservableCollection<pbComboItem>, ICloneable
    {
        public object Clone()
        {
            var newList = new pbComboItems();

            foreach (var item in this)
            {
                newList.Add(item.Clone() as pbComboItem);
            }

            return newList;
        }

        /// <summary>
        /// Finds the combo item with TEL_TYPE.
        /// </summary>
        /// <param name="type">type matched with UI's value</param>
        /// <returns></returns>
        public pbComboItem Find(TelNumbers.TEL_TYPE type)
        {
            // Linear search by numeric value. Returns null when no item matches.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ItemValue == (int)type)
                {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the combo item with TYPE.
        /// If type is not exist in pbComboItems, you get back "Others"
        /// If "Others" is not exist, you get back first item
        /// </summary>
        /// <param name="type">type matched with UI's value</param>
        /// <returns></returns>
        public pbComboItem Find(CommonTypeElement.TYPE type)
        {
            pbComboItems items = this;
            
            if (items == null || items.Count == 0)
                return null;

            // If there are several OTHER or OTHER_FAX entries, the last one wins as the fallback.
            int foundIndicated = -1;
            foreach (pbComboItem item in items)
            {
                if (item.ItemValue == (int)type)
                    return item;
                
                int item_type_value = item.ItemValue;
                if (item_type_value == (int)CommonTypeElement.TYPE.OTHER || item_type_value == (int)CommonTypeElement.TYPE.OTHER_FAX)
                    foundIndicated = items.IndexOf(item);
            }

            if(foundIndicated != -1)
                return items[foundIndicated];
            
            // With no exact match and no OTHER entry, the first item is the fallback.
            return items[0];
        }
    }
}
