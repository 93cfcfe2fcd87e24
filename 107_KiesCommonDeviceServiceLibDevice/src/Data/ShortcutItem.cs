/*
 * Pairs a copy of a contact with the index of one of its phone numbers, so a speed-dial slot can
 * show the number, its shortcut digit, the contact's display name and the number type. The derived
 * properties check HasValidTelNum first, so a missing contact or an out-of-range index yields
 * null, -1 or "-1" instead of throwing. The type label is looked up in the pbComboItems list given
 * to the constructor.
 */
using System;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class ShortcutItem : ICloneable
    {
        /// <summary>
        /// phonebook item
        /// </summary>
        public PhonebookItem Item { get; set; }
        public TelNumbers TelNumItem
        {
            get
            {
                if (!HasValidTelNum)
                {
                    return null;
                }
                return Item.TelNum[PhonebookItemIndex];
            }
        }
        public int ShortcutNumber
        {
            get
            {
                if(TelNumItem == null)
                    return -1;

                return TelNumItem.TelShortCut;
            }
        }
        public string ShortcutString
        {
            get 
            {
                if (TelNumItem == null)
                    return "-1";

                return TelNumItem.TelShortCut.ToString();
            }
        }
        public string Name
        {
            get
            {
                if (!HasValidTelNum)
                {
                    return null;
                }
                return PhonebookItemHelper.ComposeDisplayNameFromName(Item);
            }
        }
        private pbComboItems TelTypeList
        {
            get;
            set;
        }
        public pbComboItem TelType
        {
            get
            {
                if (!HasValidTelNum)
                {
                    return null;
                }
                if (TelTypeList == null)
                {
                    return null;
                }
                // Reading TelType has a side effect: an UNKNOWN type on the stored number is
                // replaced by the first list entry's value, so later reads see that type. If the
                // type is not in the list, Find returns null.
                if (TelNumItem.Type == TelNumbers.TEL_TYPE.UNKNOWN && TelTypeList.Count > 0)
                {
                    TelNumItem.Type = (TelNumbers.TEL_TYPE)TelTypeList[0].ItemValue;
                }
                return TelTypeList.Find(TelNumItem.Type);
            }
        }
        public string TelTypeString
        {
            get
            {
                if (TelType == null)
                {
                    return null;
                }
                return TelType.ItemName;
            }
        }
        /// <summary>
        /// phonebookItem.TelNum.TelNumber not changed
        /// </summary>
        public int PhonebookItemIndex
        {
            get;
            set;
        }
        private bool HasValidTelNum
        {
            get
            {
                // Example: with three numbers, indexes 0 to 2 are valid, while 3 or -1 make every
                // derived property report no number.
                return (Item != null && PhonebookItemIndex >= 0 && PhonebookItemIndex < Item.TelNum.Count);
            }
        }
        public bool InvalidNumber
        {
            get;
            set;
        }
        public string StrIndex
        {
            get;
            set;
        }
        public int StartNumber
        {
            get;
            set;
        }

        public ShortcutItem()
            : this(null, 0, null)
        {
        }

        public ShortcutItem(pbComboItems telTypes)
            : this(null, 0, telTypes)
        {
        }

        public ShortcutItem(PhonebookItem item, int telItemIndex, pbComboItems telTypes)
        {
            Initialize(item, telItemIndex);
            TelTypeList = telTypes;
            this.StrIndex = null;
            this.InvalidNumber = false;
            this.StartNumber = 0;
        }

        /// <summary>
        /// Item holds the object returned by item.Clone(), not the caller's object. A null item
        /// leaves Item null, so the derived properties report no number.
        /// </summary>
        public void Initialize(PhonebookItem item, int telItemIndex)
        {
            // get a deep copy
            if (item != null)
            {
                Item = item.Clone() as PhonebookItem;
            }
            else
            {
                Item = null;
            }
            PhonebookItemIndex = telItemIndex;
        }


        /// <summary>
        /// MemberwiseClone shares Item and TelTypeList with the source, so a change to the contact
        /// through either copy shows in both.
        /// </summary>
        public object Clone()
        {
            ShortcutItem retVal = this.MemberwiseClone() as ShortcutItem;
            return retVal;
        }
    }
}
