using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// One combo box entry. Only ItemName raises PropertyChanged; changes to ItemValue, Icon,
    /// IsEnable or Category are not seen by bindings.
    /// </summary>
    public class pbComboItem : System.ICloneable, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so it is shared by all instances and holds only the list from the latest
        /// GetMessengerComboItems call.
        /// </summary>
        private static pbComboItems prevComboItems = null;



        #region Properties

        /// <summary>
        /// combox item name
        /// </summary>
        private string _itemName = "";
        public string ItemName
        {
            get
            {
                return _itemName;
            }

            set
            {
                // Compared with the current value so PropertyChanged fires only on a real change.
                if (ItemName != value)
                {
                    _itemName = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("ItemName"));
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// combox item value
        /// </summary>
        public int ItemValue { get; set; }

        /// <summary>
        /// combox item Icon
        /// </summary>
        public IconType Icon { get; set; }

        /// <summary>
        /// Whether is enable
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// Profile Category for combobox item
        /// </summary>
        public string Category { get; set; }

        #endregion

        #region Public Method

        public pbComboItem()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="itemName">item name</param>
        /// <param name="itemValue">item valuee</param>
        /// <param name="icon">icon</param>
        /// <param name="isEnable">item ebable</param>
        /// <param name="itemCategory">item category</param>
        public pbComboItem(string itemName, int itemValue, IconType icon, bool isEnable, string itemCategory)
        {
            // Set through the property; with no subscribers yet nothing is raised.
            this.ItemName = itemName;
            this.ItemValue = itemValue;
            this.Icon = icon;
            this.IsEnable = isEnable;
            this.Category = itemCategory;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="itemName">item name</param>
        /// <param name="itemValue">item valuee</param>
        /// <param name="icon">icon</param>
        /// <param name="isEnable">item ebable</param>
        public pbComboItem(string itemName, int itemValue, IconType icon, bool isEnable)
        {
            // Category stays null with this overload.
            this.ItemName = itemName;
            this.ItemValue = itemValue;
            this.Icon = icon;
            this.IsEnable = isEnable;
        }

        /// <summary>
        /// Clone the comboitem
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy: fields are copied as they stand, including the PropertyChanged
            // delegate, so a clone starts with the original's subscribers.
            return MemberwiseClone();
        }

        /// <summary>
        /// get the corresponding tel icon-type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IconType GetTelTypeIcon(TelNumbers.TEL_TYPE type)
        {
            foreach (KeyValuePair<string, pbComboItem> pair in TelNumbers.TypeDic)
            {
                if (pair.Value.ItemValue == (int)type)
                    return pair.Value.Icon;
            }

            return IconType.None;
        }

        /// <summary>
        /// according to combox setlected item to find corresponding tel-type enum
        /// </summary>
        /// <param name="item">combo selected item</param>
        /// <returns></returns>
        public static TelNumbers.TEL_TYPE FindTelTypeValue(pbComboItem item)
        {
            if (item == null)
                return TelNumbers.TEL_TYPE.None;

            // The int[] cast holds only while TEL_TYPE has int as its underlying type.
            int[] telTypeValues = (int[])Enum.GetValues(typeof(TelNumbers.TEL_TYPE));
            foreach (int temp_v in telTypeValues)
            {
                if (temp_v == item.ItemValue)
                    return (TelNumbers.TEL_TYPE)temp_v;
            }

            return TelNumbers.TEL_TYPE.None;
        }

        /// <summary>
        /// according to combox setlected item to find corresponding Normal-type enum
        /// </summary>
        /// <param name="item">combo selected item</param>
        /// <returns></returns>
        public static NormalData.TYPE FindNormalTypeValue(pbComboItem item)
        {
            return (NormalData.TYPE)item.ItemValue;
        }

        /// <summary>
        /// according to combox setlected item to find corresponding Address-type enum
        /// </summary>
        /// <param name="item">combo selected item</param>
        /// <returns></returns>
        public static CalleVex.Common.Data.Addresses.DOMESTIC_TYPE FinxDomesticTypeValue(pbComboItem item)
        {
            switch (item.ItemValue)
            {
                case 0:
                    return Addresses.DOMESTIC_TYPE.None;
                case 1:
                    return Addresses.DOMESTIC_TYPE.Domestic;
                case 2:
                    return Addresses.DOMESTIC_TYPE.International;
                default:
                    return Addresses.DOMESTIC_TYPE.Other;
            }
        }

        /// <summary>
        /// find the type index in tel-type list
        /// </summary>
        /// <param name="telTypeList">tel type list</param>
        /// <param name="type">tel type</param>
        /// <returns>list index</returns>
        public static int FindTelTypeIndex(pbComboItems telTypeList, TelNumbers.TEL_TYPE type)
        {
            for (int i = 0; i < telTypeList.Count; i++)
            {
                if (telTypeList[i].ItemValue == (int)type)
                {
                    // set disabled, prevent repeat selecting this value in number rank
                    telTypeList[i].IsEnable = false;
                    return i;
                }
            }
                
            return 0;
        }

        /// <summary>
        /// find the type index in Normal-type list
        /// </summary>
        /// <param name="NormalTypeList">Normal type list</param>
        /// <param name="type">Normal type</param>
        /// <returns>list index</returns>
        public static pbComboItem FindNormalType(pbComboItems typeList, NormalData.TYPE type)
        {
            for (int i = 0; i < typeList.Count; i++)
            {
                if (typeList[i].ItemValue == (int)type)
                {
                    return typeList[i];
                }
            }

            if (typeList.Count > 0)
                return typeList[0];

            return null;
        }
        #endregion

        #region Combobox Item Enum
        /// <summary>
        /// get all supported tel type items
        /// </summary>
        /// <returns></returns>
        public static pbComboItems GetTelComboItems(IDeviceProfile profile)
        {
            DataFieldInfo field_info = profile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.TelNumbers);
            // Stays empty when the profile has no tel field.
            string utilPhType = string.Empty;
            if (field_info != null)
            {
                utilPhType = field_info.value;
            }

            return GetComboBoxItemsFromProfile(profile,
                                               TelNumbers.TypeDic,
                                               (int)PhonebookItem.GetValidTelTypePathByTemplate(utilPhType));
        }

        /// <summary>
        /// Get all supported normal type items
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static pbComboItems GetNormalComboItems(IDeviceProfile profile)
        {
            return GetComboBoxItemsFromProfile(profile,
                                    NormalData.TypeDic,
                                    (int)PROFILECATEGORY_PHONEBOOK.GenType);
        }


        /// <summary>
        /// Get all supported address type items
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static pbComboItems GetAddressComboItems(IDeviceProfile profile)
        {
            // A profile without an address field gives an empty list, not null.
            DataFieldInfo field_info = profile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.Address);
            if (field_info == null)
                return new pbComboItems();

            return GetComboBoxItemsFromProfile(profile,
                                     NormalData.TypeDic,
                                     (int)GetValidtypeEnumPath(profile, field_info.dataType, PROFILECATEGORY_PHONEBOOK.AddressType));
        }

        /// <summary>
        /// Get all supported URL type items
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static pbComboItems GetUrlComboItems(IDeviceProfile profile)
        {
            // A URL field is required, but its data type is not used; the general type path is
            // always taken.
            DataFieldInfo field_info = profile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.UrlCount);
            if (field_info == null)
                return new pbComboItems();

            return GetComboBoxItemsFromProfile(profile,
                                     NormalData.TypeDic,
                                     (int)PROFILECATEGORY_PHONEBOOK.GenType);
        }

        /// <summary>
        /// Get all supported Messenger type items
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static pbComboItems GetMessengerComboItems(IDeviceProfile profile)
        {
            // A profile without a messenger field returns an empty list and leaves prevComboItems
            // unchanged.
            DataFieldInfo field_info = profile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.InstantMessenger);
            if (field_info == null)
                return new pbComboItems();



            // save messenger combobox items to memory, only in pb-edit would messenger field would be changed, so save it just now
            prevComboItems = GetComboBoxItemsFromProfile(profile,
                                     NormalData.TypeDic,
                                     (int)GetValidtypeEnumPath(profile, field_info.dataType, PROFILECATEGORY_PHONEBOOK.MessengerType));

            return prevComboItems;
        }

        /// <summary>
        /// Get all supported ORG type items
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static pbComboItems GetOrgCombItems(IDeviceProfile profile)
        {
            // A profile without an organization field gives an empty list.
            DataFieldInfo field_info = profile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.OrgCount);
            if (field_info == null)
                return new pbComboItems();

            return GetComboBoxItemsFromProfile(profile,
                                     NormalData.TypeDic,
                                     (int)GetValidtypeEnumPath(profile, field_info.dataType, PROFILECATEGORY_PHONEBOOK.OrganizationType));
        }


        /// <summary>
        /// according to the datafield of the category, to return the corresponding enumTypePath
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="categoryName">datafield category name</param>
        /// <param name="defaultVal">default path value</param>
        /// <returns>emunTypePath</returns>
        private static PROFILECATEGORY_PHONEBOOK GetValidtypeEnumPath(IDeviceProfile profile, string categoryName, PROFILECATEGORY_PHONEBOOK defaultVal)
        {
            IProfileItem rootProfileItem = profile.GetProfileItem((int)PROFILECATEGORY_PHONEBOOK.Enums);
            if ((rootProfileItem == null) || (string.IsNullOrEmpty(categoryName)))
            {
                return defaultVal;
            }
            // Exactly ChildItemCount siblings are visited through NextSibling.
            int ePathCount = rootProfileItem.ChildItemCount;
            IProfileItem current = rootProfileItem.FirstChild;

            // find the corresponding items
            for (int i = 0; i < ePathCount; i++)
            {
                // fined profile item
                if ((current.GetAttribute("value") == categoryName) || (current.GetAttribute("name") == categoryName))
                {
                    switch (categoryName)
                    {
                        case "GENERAL_TYPE":
                            return PROFILECATEGORY_PHONEBOOK.GenType;
                        case "ADDRESS_TYPE":
                            return PROFILECATEGORY_PHONEBOOK.AddressType;
                        case "MESSENGER_TYPE":
                            return PROFILECATEGORY_PHONEBOOK.MessengerType;
                        case "ORG_TYPE":
                            return PROFILECATEGORY_PHONEBOOK.OrganizationType;
                        default:
                            return defaultVal;
                    }


                }

                current = current.NextSibling;
            }

            // not found, then select the default path
            return defaultVal;
        }

        /// <summary>
        /// get combobox item from profile
        /// </summary>
        /// <param name="profile">IDeviceProfile profile</param>
        /// <param name="dic">Item Dictionary</param>
        /// <param name="ePath">Enum Path</param>
        /// <returns>Combobox items</returns>
        private static pbComboItems GetComboBoxItemsFromProfile(IDeviceProfile profile,
            Dictionary<string, pbComboItem> dic, int ePath)
        {
            // A null EnumInfo gives an empty list.
            EnumInfo enumInfo = profile.GetEnumInfo(ePath);
            pbComboItems itemCollection = new pbComboItems();
            pbComboItem item;

            // filtering and filling context of the dictionary, respectively corresponding input and output
            string temp = "";
            if (enumInfo != null)
            {
                foreach (EnumElement element in enumInfo.elements)
                {
                    // Null elements or names are skipped, not mapped to a fallback.
                    if ((element != null) && (element.name != null))
                    {
                        temp = element.name;
                        temp = temp.Replace("-", ".");

                        // if not found in dictionary, give it a default value
                        if (!dic.ContainsKey(temp))
                        {
                            if (dic.ContainsKey(temp.ToLower()))
                            {
                                temp = temp.ToLower();
                            }
                            else if (HasEnum(enumInfo.elements, "Etc") && dic.ContainsKey("Etc"))
                            {
                                temp = "Etc";
                            }
                            else
                            {
                                temp = "Other";
                            }

                            // The fallback key itself may exist only in lower case, e.g. "other".
                            if (!dic.ContainsKey(temp))
                            {
                                if (dic.ContainsKey(temp.ToLower()))
                                { temp = temp.ToLower(); }
                            }
                        }

                        // get items, constructor
                        if (dic.ContainsKey(temp))
                        {
                            item = new pbComboItem(dic[temp].ItemName, dic[temp].ItemValue, dic[temp].Icon, true, element.type);
                            itemCollection.Add(item);
                        }
                    }
                }
            }

            return itemCollection;
        }

        /// <summary>
        /// internal function to find target enum whether exist in element array
        /// </summary>
        /// <param name="enumInfo"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool HasEnum(EnumElement[] enums, string name)
        {
            foreach (EnumElement element in enums)
            {
                if (element.name == name)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region INotifyPropertyChanged Members
        /// <summary>
        /// INotifyPropertyChanged Event interface
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

    // combobox item Items
    public class pbComboItems : ObservableCollection<pbComboItem>, System.ICloneable
    {
        /// <summary>
        /// Removes only the first entry with this value; later duplicates stay.
        /// </summary>
        public void RemoveItemByTypeValue(int typeValue)
        {
            // find the item with this type value
            foreach (pbComboItem item in this)
            {
                if (item.ItemValue == typeValue)
                {
                    this.Remove(item);
                    // The break is needed: changing the collection inside its foreach throws
                    // InvalidOperationException on the next step.
                    break;
                }
            }
        }

        /// <summary>
        /// Each entry is cloned, so disabling an entry in the copy, as FindTelTypeIndex does,
        /// leaves the source list alone. Each clone still shares the original's PropertyChanged
        /// subscribers.
        /// </summary>
        public object Clone()
        {
            pbComboItems items = new pbComboItems();
            foreach (pbComboItem item in this)
            {
                items.Add(item.Clone() as pbComboItem);
            }
            return items;
        }
    }   // class pbComboItems

    // pbMenuView item for context menu
    public class pbMenuViewItem
    {
        // type
        public int ViewType { get; set; }

        // content
        public string ViewContent { get; set; }
    }

    // pbMenuView items items
    public class pbMenuViewItems : ObservableCollection<pbMenuViewItem>
    {
    }

    /// <summary>
    /// Same shape as pbMenuViewItem, but named ItemType instead of ViewType.
    /// </summary>
    public class pbMenuItemAddItem
    {
        // type
        public int ItemType { get; set; }

        // content
        public string ViewContent { get; set; }
    }

    public class pbMenuItemAddItems : ObservableCollection<pbMenuItemAddItem>
    {
    }

    /// <summary>
    /// Support Field DataItem
    /// </summary>
    public class SupportFieldDataItem
    {
        /// <summary>
        /// The SupportFieldDataItem name
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// The SupportFieldDataItem Left Support Content
        /// </summary>
        public string LeftSupportContent { get; set; }

        /// <summary>
        /// The SupportFieldDataItem Right Support Content
        /// </summary>
        public string RightSupportContent { get; set; }
    }
}
