/*
 * Models one contact group read from the device, with its name, attribute flags, media fields and
 * the contacts that belong to it. Setting Attribute parses its text into IsLock, IsReadOnly,
 * IsDefault and IsNotAssigned, and the GroupName getter then depends on IsNotAssigned and
 * TwoPhoneMode. SetItemField maps device field names onto properties, and
 * MakeDevPhoneBookGroupItem passes it every property of a data item. AddItem and RemoveItem keep
 * Items and each contact's Groups list in step, so a contact and a group point at each other.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// group item from group database in device
    /// </summary>
    [Serializable]
    public class PhoneBookGroupItem: ICloneable
    {
        /// <summary>
        /// Read once from the localized resources when the class is initialized, and used as the
        /// shown name of not-assigned groups.
        /// </summary>
        public static string NotAssingedGroupName = Kies.Locale.Resources.Res.MSG_DefaultGroupName;
        public static string ATTR_NOT_ASSIGNED = "NOT_ASSIGNED";
        public static string ATTR_DEFAULT = "DEFAULT";
        public static string ATTR_LOCKED = "LOCK";
        public static string ATTR_READ_ONLY = "READ_ONLY";
        public static string ATTR_STARREDINANDROID = "STARRED IN ANDROID";
        public static string TwoPhoneMode_Home = "home";
        public static string TwoPhoneMode_Business = "business";
        public static int TwoPhoneMode_OtherLeastNumber = 5;

        private string _groupName;
        /// <summary>
        /// Example: with IsNotAssigned true and TwoPhoneMode "home", the getter returns
        /// NotAssingedGroupName whatever was stored. With TwoPhoneMode "business" it returns the
        /// stored name. The setter always stores the value, even when the getter will hide it.
        /// </summary>
        public string GroupName
        {
            get
            {
                if (IsNotAssigned)
                {
                    if (!string.IsNullOrEmpty(this.TwoPhoneMode) && this.TwoPhoneMode == TwoPhoneMode_Business)
                    {
                        return _groupName;
                    }
                    else
                        return NotAssingedGroupName;
                }
                else
                    return _groupName;
            }
            set
            {
                _groupName = value;
            }
        }

        public string DisplayGroupName { get; set; }

        public string SyncAccountName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string ValidName
        {
            // Prefers DisplayGroupName when it has text. The name lookups in PhoneBookGroupItems
            // compare against this value.
            get { return string.IsNullOrEmpty(DisplayGroupName) ? GroupName : DisplayGroupName; }
        }
        public ObservableCollection<PhonebookItem> Items { get; set; }
        public int RecordID { get; set; }
        public string TwoPhoneMode { get; set; }

        private string _attribute;
        public string Attribute
        {
            get { return _attribute; }
            set { _attribute = value; SetAttribute(value); }
        }

        [XmlIgnore]
        public bool IsLock { get; private set; }

        [XmlIgnore]
        public bool IsReadOnly
        {
            get;
            private set;
        }

        [XmlIgnore]
        public bool IsDefault
        {
            get;
            private set;
        }

        [XmlIgnore]
        public bool IsNotAssigned
        {
            get;
            private set;
        }

        [XmlIgnore]
        public bool IsStarredInAndroid
        {
            get
            {
                // True only when the account name's text after its last ';' is "com.google" and
                // the upper-cased GroupName equals "STARRED IN ANDROID".
                return SyncAccountInfo.IsGoogleAccountName(SyncAccountName) && GroupName.ToUpper().Equals(ATTR_STARREDINANDROID);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool bItemChanged
        {
            get;
            set;
        }

        public string PhotoType { get; set; }

        public string Photo { get; set; }

        public string PhotoLocalPath { get; set; }

        public string RingtonType { get; set; }

        public string Rington { get; set; }

        public string MessagetonType { get; set; }

        public string Messageton { get; set; }

        public string GroupProperty { get; set; }

        public string DB_LEDTYPE { get; set; }

        public int ICON_GROUP_INDEX { get; set; }

        public int ICON_INDEX { get; set; }

        public string VCARD_IMAGE_TYPE { get; set; }

        public int PTIMESTAMP { get; set; }

        public int SAVE_TIME { get; set; }

        public string PGUID { get; set; }

        public string ITEM_STATE { get; set; }

        public int PCFLAG { get; set; }

        public int WEBFLAG { get; set; }

        public string REJECT { get; set; }

        public int MODE { get; set; }

        #region functions

        /// <summary>
        /// IsNotAssigned starts false and Items starts empty, so a new group can take contacts at
        /// once. SyncAccountName starts empty, which SyncAccountInfo.IsLocalName treats as the
        /// local phone account.
        /// </summary>
        public PhoneBookGroupItem()
        {
            IsNotAssigned = false;
            SyncAccountName = string.Empty;
            Items = new ObservableCollection<PhonebookItem>();
        }

        public static PhoneBookGroupItem CreateNotAssignedGroup(bool isDefault)
        {
            // The initializer sets Attribute before IsNotAssigned, so SetAttribute has already
            // marked the group not assigned and set IsDefault to match isDefault. Example: true
            // gives "DEFAULT;NOT_ASSIGNED", which sets both IsDefault and IsNotAssigned.
            return new PhoneBookGroupItem()
                       {
                           GroupName = NotAssingedGroupName,
                           Attribute = isDefault ? string.Format("{0};{1}", ATTR_DEFAULT, ATTR_NOT_ASSIGNED) : string.Format("{0}", ATTR_NOT_ASSIGNED),
                           IsNotAssigned = true,
                       };
        }

        public static PhoneBookGroupItem CreateNotAssignedGroup()
        {
            return CreateNotAssignedGroup(true);
        }

        /// <summary>
        /// Clears only IsDefault and IsReadOnly. IsNotAssigned, IsLock and the Attribute text stay
        /// as they were.
        /// </summary>
        public void SetBeNormalGroup()
        {
            IsDefault = false;
            IsReadOnly = false;
        }

        public object Clone()
        {
            return Clone(true);
        }
        /// <summary>
        /// MemberwiseClone alone would share the Items collection, so the clone gets a new one.
        /// With copyItemsReferences the same contact objects are added, but their Groups lists are
        /// not updated to include the clone.
        /// </summary>
        public object Clone(bool copyItemsReferences)
        {
            PhoneBookGroupItem retVal = this.MemberwiseClone() as PhoneBookGroupItem;
            retVal.Items = new ObservableCollection<PhonebookItem>();
            if (copyItemsReferences)
            {
                foreach (PhonebookItem item in Items)
                {
                    retVal.Items.Add(item);
                }
            }

            return retVal;
        }

        public void MakeDevPhoneBookGroupItem(IDataItem item)
        {
            foreach(IProperty prop in item.PropertyList)
            {
                SetItemField(this, prop.Name, (string)prop.Value);
            }
        }

        /// <summary>
        /// Uses substring tests, so order and separators don't matter. For example,
        /// "DEFAULT;NOT_ASSIGNED" sets IsDefault and IsNotAssigned and clears IsLock and
        /// IsReadOnly. Every flag is recomputed on each set, so a later value without a marker
        /// clears that flag.
        /// </summary>
        private void SetAttribute(string value)
        {
            IsLock = value.Contains(ATTR_LOCKED);
            IsReadOnly = value.Contains(ATTR_READ_ONLY);
            IsDefault = value.Contains(ATTR_DEFAULT);
            IsNotAssigned = value.Contains(ATTR_NOT_ASSIGNED);
        }

        /// <summary>
        /// Sets the flags directly without changing the Attribute text, so a later Attribute
        /// assignment recomputes them and may clear them.
        /// </summary>
        public void SetBizGroupAttribute()
        {
            IsNotAssigned = true;
            IsDefault = true;
        }

        /// <summary>
        /// Each side is checked before adding, so calling twice with the same contact doesn't
        /// duplicate the link.
        /// </summary>
        public void AddItem(PhonebookItem item)
        {
            if (!Items.Contains(item))
            {
                Items.Add(item);
            }
            if (!item.Groups.Contains(this))
            {
                item.Groups.Add(this);
            }
        }
        public void RemoveItem(PhonebookItem item)
        {
            Items.Remove(item);
            item.Groups.Remove(this);
        }

        /// <summary>
        /// Links item and targetGroup in both directions, skipping links already present. A null
        /// targetGroup does nothing. This group's own Items and the item's link to this group are
        /// not touched here.
        /// </summary>
        public void MoveItem(PhonebookItem item, PhoneBookGroupItem targetGroup)
        {
            if (targetGroup != null)
            {
                if (!item.Groups.Contains(targetGroup))
                {
                    item.Groups.Add(targetGroup);
                }
                if (!targetGroup.Items.Contains(item))
                {
                    targetGroup.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Unknown field names are ignored, and "ID" goes through int.Parse, which throws on
        /// non-numeric text. A GROUP_PROPERTY of exactly "DEFAULT" overwrites Attribute with
        /// "DEFAULT", which clears the lock, read-only and not-assigned flags. Whichever of
        /// ATTRIBUTE and GROUP_PROPERTY arrives last therefore decides the flags.
        /// </summary>
        public static void SetItemField(PhoneBookGroupItem item, string fieldName, string value)
        {
            switch (fieldName)
            {
                case "ID":
                    item.RecordID = int.Parse(value);
                    break;
                case "NAME":
                    item.GroupName = value;
                    break;
                case "DISPLAY_NAME":
                    item.DisplayGroupName = value;
                    break;
                case "ATTRIBUTE":
                    item.Attribute = value;
                    break;
                case "PHOTO_TYPE":
                    item.PhotoType = value;
                    break;
                case "PHOTO_LOCAL_PATH":
                    item.PhotoLocalPath = value;
                    break;
                case "PHOTO":
                    item.Photo = value;
                    break;
                case "GROUP_PROPERTY":
                    item.GroupProperty = value;
                    if (item.GroupProperty != null && item.GroupProperty == ATTR_DEFAULT)
                    {
                        item.Attribute = ATTR_DEFAULT;
                    }
                    break;
                case "TWOPHONE_MODE":
                    item.TwoPhoneMode = value;
                    break;
                case "SYNCACCOUNT":
                    item.SyncAccountName = value;
                    break;
                default: break;
            }
        }
        #endregion
    }
}
