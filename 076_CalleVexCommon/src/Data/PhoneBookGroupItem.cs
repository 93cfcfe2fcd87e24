using System;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// PhoneBookGroupItem class to manage Phonebook Group.
    /// </summary>
    [Serializable()]
    public class PhoneBookGroupItem : ICloneable
    {
        /// <summary>
        /// The value is read once, when the type initializes, so a later change of UI culture does
        /// not update it.
        /// </summary>
        public static string DefaultGroupName = Res.PHB_DefaultGroupName;
        //Fixed string defined in SASD.
        public static string ATTR_DEFAULT = "DEFAULT";
        public static string ATTR_LOCKED = "LOCK";
        public static string ATTR_READ_ONLY = "READ_ONLY";

        public static string TwoPhoneMode_Home = "home";
        public static string TwoPhoneMode_Business = "business";
        public static int TwoPhoneMode_OtherLeastNumber = 5;


        #region public property

        /// <summary>
        /// Backing field for Attribute; the setter also derives IsLock, IsReadOnly and IsDefault
        /// from it.
        /// </summary>
        string _attribute;
        /// <summary>
        /// Gets and sets group record ID.
        /// </summary>
        public int RecordID { get; set; }
        /// <summary>
        /// Gets and sets group name.
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// Gets and sets display group name. DB field#: NAME
        /// </summary>
        public string DisplayGroupName { get; set; }
        /// <summary>
        /// Gets and sets account name the Group associated to.
        /// </summary>
        public string SyncAccountName { get; set; }
        //display name : if display name is empty, PIM need to save the GroupName to DisplayName   
        [XmlIgnore()]
        public string ValidName
        {
            get
            {
                if (string.IsNullOrEmpty(DisplayGroupName))
                {
                    return GroupName;
                }
                else
                {
                    return DisplayGroupName;
                }
            }

        }
        /// <summary>
        /// Gets and sets item group attribute.
        /// </summary>
        public string Attribute
        {
            get
            {
                return _attribute;
            }
            set
            {
                _attribute = value;
                SetAttribute(value);
            }
        }
        /// <summary>
        /// Gets whether the group is locked or not.
        /// </summary>
        [XmlIgnore()]
        public bool IsLock { get; private set; }
        /// <summary>
        /// Gets whether the group is readonly or not
        /// </summary>
        [XmlIgnore()]
        public bool IsReadOnly { get; private set; }
        /// <summary>
        /// Gets whether the group is default or not.
        /// </summary>
        [XmlIgnore()]
        public bool IsDefault { get; private set; }

        [XmlIgnore()]
        public bool bItemChanged { get; set; }//this group is renamed by User
        //this No is used for Group merge , merge pattern
        [XmlIgnore()]
        public int memberNumber { get; set; }
        [XmlIgnore()]
        public bool DeleteType { get; set; }

        /// <summary>
        /// Pack URI for the edit icon; the locked variant is chosen from IsLock.
        /// </summary>
        public string GroupEditImage
        {
            get
            {
                if (!IsLock)
                {
                    return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/group_edit.png";
                }
                else
                {
                    return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/group_edit_lock.png";
                }

            }
        }
        public string GroupEditImageDimmed
        {
            get
            {
                if (!IsLock)
                {
                    return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Dimmed/group_edit.png";
                }
                else
                {
                    return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/Dimmed/group_edit_lock.png";
                }

            }
        }

        public string RingtonType { get; set; }//new add field
        public string Rington { get; set; }//DB_RINGTONE. new add field
        public string MessagetonType { get; set; }//DB_MSGTONE. new add field
        public string Messageton { get; set; }//new add field
        public string PhotoType { get; set; }
        public string Photo { get; set; }
        public string PhotoLocalPath { get; set; }//for PC and device Photo path except Vista
        public string GroupProperty { get; set; }//new add field
        public string DB_LEDTYPE { get; set; }//new add field
        public int ICON_GROUP_INDEX { get; set; }//new add field
        public int ICON_INDEX { get; set; }//new add field
        public string VCARD_IMAGE_TYPE { get; set; }//new add field
        public int PTIMESTAMP { get; set; }//new add field
        public int SAVE_TIME { get; set; }//new add field
        public string PGUID { get; set; }//new add field
        public string ITEM_STATE { get; set; }//new add field
        public int PCFLAG { get; set; }//new add field
        public int WEBFLAG { get; set; }//new add field
        public string REJECT { get; set; }//new add field
        public int MODE { get; set; }//new add field
        public string TwoPhoneMode { get; set; }//new add field for two phone mode.

        #endregion

        #region static method

        /// <summary>
        /// Builds the per-account default group. Setting Attribute through the initializer also
        /// sets IsDefault to true.
        /// </summary>
        public static PhoneBookGroupItem CreateDefaultGroup(string syncAccountName)
        {
            return new PhoneBookGroupItem()
            {
                GroupName = DefaultGroupName,
                Attribute = ATTR_DEFAULT,
                SyncAccountName = syncAccountName,
            };
        }
        #endregion // static method

        #region interface ICloneable

        /// <summary>
        /// Shallow copy: string and value members are copied, and the derived flags come along
        /// without going through SetAttribute.
        /// </summary>
        public object Clone()
        {
            PhoneBookGroupItem item = MemberwiseClone() as PhoneBookGroupItem;
            return item;
        }

        #endregion // interface ICloneable


        #region public method
        /// <summary>
        /// Copies known device property names onto this group and ignores unknown names. Values are
        /// cast to string, so a non-string Value throws, and ID must parse as an int or int.Parse
        /// throws.
        /// </summary>
        public void MakeDevPhoneBookGroupItem(IDataItem item)
        {
            System.Collections.Generic.List<IProperty> propListTmp = item.PropertyList;

            for (int propCnt = 0; propCnt < propListTmp.Count; propCnt++)
            {
                string valueTmp = (string)propListTmp[propCnt].Value;

                switch ((string)propListTmp[propCnt].Name)
                {
                    case "ID":
                        RecordID = int.Parse(valueTmp);
                        break;
                    case "NAME":
                        GroupName = valueTmp;
                        break;
                    case "DISPLAY_NAME":
                        DisplayGroupName = valueTmp;
                        break;
                    case "ATTRIBUTE":
                        Attribute = valueTmp;
                        break;
                    case "PHOTO_TYPE":
                        PhotoType = valueTmp;
                        break;
                    case "PHOTO_LOCAL_PATH":
                        PhotoLocalPath = valueTmp;
                        break;
                    case "PHOTO":
                        Photo = valueTmp;
                        break;
                    // A GROUP_PROPERTY of DEFAULT overrides Attribute, regardless of whether
                    // ATTRIBUTE came before or after it in the property list.
                    case "GROUP_PROPERTY":
                        GroupProperty = valueTmp;
                        //group restore : fix
                        if (GroupProperty != null && GroupProperty == PhoneBookGroupItem.ATTR_DEFAULT)
                            Attribute = PhoneBookGroupItem.ATTR_DEFAULT;
                        break;
                    case "TWOPHONE_MODE":
                        TwoPhoneMode = valueTmp;
                        break;
                    case "SYNCACCOUNT":
                        SyncAccountName = valueTmp;
                        break;
                }
            }
        }
        #endregion // public method


        #region private method

        /// <summary>
        /// The checks are substring matches: a value such as "DEFAULT|LOCK" sets both IsDefault and
        /// IsLock.
        /// </summary>
        private void SetAttribute(string value)
        {
            value = value ?? string.Empty;
            IsLock = value.Contains(ATTR_LOCKED);
            IsReadOnly = value.Contains(ATTR_READ_ONLY);
            IsDefault = value.Contains(ATTR_DEFAULT);
        }

        #endregion // private method
    }
}
