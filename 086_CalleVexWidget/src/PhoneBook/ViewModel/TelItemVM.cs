/*
 * View models for editing the phone numbers of one phone book entry. TelNumVMs wraps an array of
 * TelNumbers slots and creates one TelItemVM per filled slot, or a single editor bound to an empty
 * slot when none is filled. Each TelItemVM edits its TelNumbers in place and keeps its own copy of
 * the type list, whose CUSTOM entry is renamed to the entry's custom type name. Types are chosen
 * through CustomTypeComboBoxItemClickCommand, which asks for a name when CUSTOM is picked, and the
 * chosen type decides ValidationRegEx. RemoveVM keeps the filled slots packed at the front of the
 * array.
 */
using Microsoft.Win32;
using CalleVex.Common.Data;
using CalleVex.UI.Common;
using CalleVex.Widget.PhoneBook.Data;
using CalleVex.Widget.PhoneBook.Popups;
using System.Windows;
using System.Windows.Input;



namespace CalleVex.Widget.PhoneBook.ViewModel
{
    public class TelItemVM : DetailEntryViewModelBase
    {
        /// <summary>
        /// The TelNumbers being edited; TelContent, TelShortcut and TelType read and write it
        /// directly rather than a copy.
        /// </summary>
        private TelNumbers _item;
        private pbComboItems _telTypeList;
        private int _maxLength;
        private bool _isSpeedDialSupport;
        private RelayCommand _customTypeComboBoxItemClickCommand;
        private bool _isDropDownOpen;
        private string _validationRegEx;

        public int MaxLength
        {
            get { return this._maxLength; }
            set 
            { 
                this._maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }

        public bool IsSpeedDialSupport
        {
            get { return this._isSpeedDialSupport; }
            set
            {
                this._isSpeedDialSupport = value;
                OnPropertyChanged("IsSpeedDialSupport");
            }
        }

        public TelNumbers Item
        {
            get { return _item; }
        }

        public pbComboItem TelType
        {
            get
            {
                // Reading the type has a side effect: an UNKNOWN type is replaced by the first
                // list entry's value, so TelTypeList must be set and non-empty before the first
                // read.
                if (this._item.TelType == TelNumbers.TEL_TYPE.UNKNOWN)
                {
                    this._item.TelType = (TelNumbers.TEL_TYPE)this.TelTypeList[0].ItemValue;
                }
                int index = pbComboItem.FindTelTypeIndex(this.TelTypeList, this._item.TelType);
                return this.TelTypeList[index];
            }
            set
            {
                // ValidationRegEx is raised as well because its getter is computed from the type.
                this._item.TelType = (TelNumbers.TEL_TYPE)value.ItemValue;
                OnPropertyChanged("TelType");
                OnPropertyChanged("ValidationRegEx");
            }
        }

        public ICommand CustomTypeComboBoxItemClickCommand
        {
            get
            {
                if (this._customTypeComboBoxItemClickCommand == null)
                {
                    this._customTypeComboBoxItemClickCommand = new RelayCommand((param) =>
                    {
                        this.OnCustomTypeComboBoxItemClick(param);
                    });
                }
                return this._customTypeComboBoxItemClickCommand;
            }
        }

        private void OnCustomTypeComboBoxItemClick(object selectedItem)
        {
            var type = this._item.TelType;

            // Picking CUSTOM opens a popup for the name, prefilled from the stored TypeString when
            // there is one; any other entry is applied at once.
            if ((selectedItem as pbComboItem).ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM)
            {
                string customName = "";
                if (!string.IsNullOrEmpty(this._item.TypeString))
                {
                    customName = PhonebookDataHelper.GetCustomTypeName(this._item.TypeString);
                }

                var result = CustomTypeEditPopup.PopUp(PhonebookDetailViewModel.PopupView, ref customName);
                // If the popup is not confirmed, the type and TypeString keep their old values.
                if (result)
                {
                    this._item.TelType = (CalleVex.Common.Data.TelNumbers.TEL_TYPE)(selectedItem as pbComboItem).ItemValue;
                    // For the name Fax2 this stores "Custom(Fax2)"; the CUSTOM entry in this
                    // item's list is then renamed from the item's type string through
                    // GetCustomTypeName.
                    this._item.TypeString = string.Format("Custom({0})", customName);
                    foreach (var item in this.TelTypeList)
                    {
                        if (item.ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM)
                        {
                            item.ItemName = PhonebookDataHelper.GetCustomTypeName(this._item.GetTypeString());
                        }
                    }
                    this.TelType = selectedItem as pbComboItem;
                    this.OnPropertyChanged("TelTypeList");//lets the view refresh the UI
                }
            }
            else
            {
                this.TelType = selectedItem as pbComboItem;
            }

            // The drop-down closes whether or not the popup was confirmed.
            this.IsDropDownOpen = false;
        }

        public bool IsDropDownOpen
        {
            get { return this._isDropDownOpen; }
            set 
            { 
                this._isDropDownOpen = value;
                OnPropertyChanged("IsDropDownOpen");
            }
        }

        public pbComboItems TelTypeList
        {
            get { return this._telTypeList; }
            set { this._telTypeList = value; }
        }

        public string TelContent
        {
            get { return this._item.TelNum; }
            set { this._item.TelNum = value; }
        }

        public int TelShortcut
        {
            get { return this._item.TelShortCut; }
            set 
            { 
                this._item.TelShortCut = value;
                OnPropertyChanged("TelShortcut");
            }
        }

        public bool ShortcutVisual
        {
            // -1 marks an entry without a shortcut; the constructor sets it for empty numbers.
            get { return TelShortcut == -1 ? false : true; }
        }

        public int TelPlusFlag
        {
            get;
            set;
        }

        public override string ValidationRegEx
        {
            get
            {
                // Recomputed from TelType on every read: these four types get an empty pattern and
                // every other type gets a character class of digits plus
                // PhoneNumberInputRule.DialChar, so with DialChar "*#" the pattern is "[0-9*#]". A
                // value stored through the setter is replaced on the next read.
                if (this.TelType.ItemValue == (int)TelNumbers.TEL_TYPE.SIP ||
                        this.TelType.ItemValue == (int)TelNumbers.TEL_TYPE.GOVERMENT ||
                            this.TelType.ItemValue == (int)TelNumbers.TEL_TYPE.POST||
                                this.TelType.ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOMSERVICE)
                {
                    this._validationRegEx = "";
                }
                else
                {
                    this._validationRegEx = "[0-9" + PhoneNumberInputRule.DialChar + "]";
                }
                return this._validationRegEx;
            }
            set
            {
                this._validationRegEx = value;
                OnPropertyChanged("ValidationRegEx");
            }
        }

        /// <summary>
        /// A null item gets a fresh TelNumbers. For an existing item a filled number keeps its
        /// shortcut, while an empty or null number is set to "" with shortcut -1.
        /// </summary>
        public TelItemVM(TelNumbers item, pbComboItems telTypes, int MaxLength, bool isSpeedDialSupport)
        {
            if (item == null)
            {
                this._item = new TelNumbers();
            }
            else
            {
                this._item = item;
                if (this._item.TelNum != null && this._item.TelNum.Length > 0)
                {
                    this.TelShortcut = item.TelShortCut;
                    TelPlusFlag = 0;
                }
                else
                {
                    this.TelContent = "";
                    this.TelShortcut = -1;
                    TelPlusFlag = 0;
                }
            }
            // Must come before the first TelType read below, because that getter indexes this
            // list.
            this._telTypeList = telTypes.Clone() as pbComboItems;
            // This read also turns an UNKNOWN type into the type of the list's first entry.
            if (TelType.ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM)
            {
                // HasCustomTypeSetting becomes true when the entry itself is CUSTOM or when the
                // list offers a CUSTOM type.
                HasCustomTypeSetting = true;
                foreach (var typeitem in this._telTypeList)
                {
                    if (typeitem.ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM)
                    {
                        typeitem.ItemName = PhonebookDataHelper.GetCustomTypeName(this.Item.GetTypeString());
                    }
                }
                
            }
            else
            {
                foreach (var typeitem in this._telTypeList)
                {
                    if (typeitem.ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM)
                    {
                        HasCustomTypeSetting = true;
                    }
                }
                if (TelType.ItemValue == (int)TelNumbers.TEL_TYPE.UNKNOWN)
                {
                    TelType = this._telTypeList[0];
                }
            }
            // Assigned through the properties so the view receives change notifications.
            this.MaxLength = MaxLength;
            this.IsSpeedDialSupport = isSpeedDialSupport;
        }
    }


    /// <summary>
    /// Editors for the numbers of one entry; when an array is passed in, it is kept and RemoveVM
    /// rearranges that same array.
    /// </summary>
    public class TelNumVMs : DetailEntryViewModelBaseCollection
    {
        TelNumbers[] _telNums;

        public TelNumVMs():base() { }

        public TelNumVMs(TelNumbers[] telNums, pbComboItems telTypes, int MaxLength, bool isSupportSpeedDial) : this()
        {
            // Slot count used to build a fresh array when no array is passed in.
            this._maxCount = 14;

            if (telNums == null)
            {
                this._telNums = new TelNumbers[this._maxCount];
                for (int i0 = 0; i0 < this._telNums.Length; i0++)
                {
                    this._telNums[i0] = new TelNumbers();
                }
            }
            else
            {
                this._telNums = telNums;

                int i1 = 0;
                // Editors are made for slots 0 to validCount-1, which lines up with the filled
                // numbers only while they sit at the front of the array, as RemoveVM keeps them.
                for (i1 = 0; i1 < this.GetValidCount(); i1++)
                {
                    var tivm = new TelItemVM(_telNums[i1], telTypes, MaxLength, isSupportSpeedDial);
                    base.Add(tivm);
                }
            }
            // With nothing filled, one editor is still shown, bound to the first empty slot, or to
            // slot 0 when no empty slot is found.
            if (this.Count == 0)
            {
                int i = this.GetEmptySlotIndex();
                if (i < 0)
                {
                    i = 0;
                }
                var tivm = new TelItemVM(_telNums[i], telTypes, MaxLength, isSupportSpeedDial);
                base.Add(tivm);
            }
        }

        /// <summary>
        /// Returns the index of the first slot whose number is an empty string; a null number does
        /// not count as empty. Slots "123", "", "456" give 1, and -1 is returned when no slot
        /// qualifies.
        /// </summary>
        public override int GetEmptySlotIndex()
        {
            int result = 0;
            foreach (var item in this._telNums)
            {
                if (item.TelNum != null && item.TelNum.Length == 0)
                {
                    return result;
                }
                result++;
            }
            return -1;
        }

        /// <summary>
        /// Counts non-empty numbers anywhere in the array, not only at the front.
        /// </summary>
        public override int GetValidCount()
        {
            int result = 0;
            for (int i = 0; i < this._telNums.Length; i++)
            {
                if (this._telNums[i].TelNum != null && this._telNums[i].TelNum.Length > 0)
                {
                    result++;
                }
            }
            return result;
        }
        /// <summary>
        /// Removes the editor and shifts every slot from its index onward down by one, putting a
        /// new TelNumbers in the last slot. With slots "A", "B", "C" and B's editor at index 1
        /// removed, the slots become "A", "C", new.
        /// </summary>
        public override void RemoveVM(DetailEntryViewModelBase item)
        {
            int index = 0;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i] == item)
                {
                    index = i;
                    this.RemoveAt(i);
                    break;
                }
            }
            for (int i = index; i < this._telNums.Length; i++)
            {
                if (i + 1 < this._telNums.Length)
                {
                    this._telNums[i] = this._telNums[i + 1];
                }
                else
                {
                    this._telNums[i] = new TelNumbers();
                }
            }
        }
    }
}
