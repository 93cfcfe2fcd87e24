/*
 * Backs the editable detail rows of a phonebook entry: generic entries, addresses, organizations
 * and phone numbers. Each element view model wraps a data object, writes every edit straight into
 * it and raises change notifications, which go to a handler given at construction. The collection
 * classes build rows from a backing data list, skip empty entries and stop at a maximum count.
 * Adds and removes made later are mirrored back into that same list, and the delete button is
 * hidden while only one row remains. Choosing the custom type in a row's type combo opens an edit
 * popup, stores the entered name on the item and renames the custom entry in that row's own type
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.MVVM;
using Kies.Locale.Resources;
using Kies.Plugin.Phonebook;
using Kies.UI;
using Kies.Interface;

namespace Kies.Plugin.Phonebook
{
    static class PhonebookDetailViewModelHelper
    {
        /// <summary>
        /// Null-tolerant form of ElementVMs.CanAdd: a null collection yields false, otherwise a row
        /// can be added while Count is below MaxCount (MaxCount 3 with 3 rows gives false; with 2
        /// rows gives true).
        /// </summary>
        internal static bool CanAddItem(this ElementVMs collection)
        {
            if (collection == null)
                return false;
            return (collection.MaxCount > collection.Count);
        }
    }
    /// <summary>
    /// Phonebook entry의 item view model의 base
    /// </summary>
    public abstract class ElementVM : ViewModelBase, ICanMakeDummyData
    {
        private Visibility _DeleteButtonVisibility = Visibility.Visible;
        public virtual string Text { get; set; }

        public virtual pbComboItem Type { get; set; }


        public virtual pbComboItems TypeList { get; set; }

        private bool _isForceFocus = false;
        /// <summary>
        /// Raises the notification on every assignment, even when the value is unchanged, so
        /// assigning true again still reaches a binding.
        /// </summary>
        public bool IsForceFocus
        {
            get { return _isForceFocus; }
            set
            {
                _isForceFocus = value;
                OnPropertyChanged("IsForceFocus");
            }
        }

        protected bool _hasCustomTypeSetting = false;

        /// <summary>
        /// The getter scans TypeList for the custom entry and, if found, latches the backing field
        /// to true; it never resets it, so after a custom entry has been seen the getter keeps
        /// returning true even if the setter later stores false.
        /// </summary>
        public virtual bool HasCustomTypeSetting
        {
            get
            {
                if (TypeList != null)
                {
                    foreach (pbComboItem item in TypeList)
                    {
                        if (item.ItemValue == (int)PhonebookItem.PB_CUSTOMTYPE.CUSTOM)  // if custom exist
                        {
                            _hasCustomTypeSetting = true;
                            break;
                        }
                    }
                }
                return _hasCustomTypeSetting;
            }
            set
            {
                _hasCustomTypeSetting = value;
                OnPropertyChanged("HasCustomTypeSetting");
            }
        }

        public virtual string ValidationRegEx { get; set; }

        /// <summary>
        /// Unlike the other properties here, the notification is raised only when the value
        /// actually changes; ElementVMs sets it on every collection change.
        /// </summary>
        public Visibility DeleteButtonVisibility
        {
            get { return _DeleteButtonVisibility; }

            set
            {
                if (_DeleteButtonVisibility != value)
                {
                    _DeleteButtonVisibility = value;
                    this.OnPropertyChanged("DeleteButtonVisibility");
                }
            }
        }

        private bool _isDummyData = false;
        public bool IsDummyData
        {
            get { return _isDummyData; }
            set
            {
                _isDummyData = value;
                OnPropertyChanged("IsDummyData");
            }
        }
        /// <summary>
        /// Used by CommonTypeElementVMs.RemoveInvalidItems to decide which rows to drop.
        /// </summary>
        public abstract bool IsEmpty { get; }
    }


    /// <summary>
    /// Phonebook entry에 item이 continuous하게 있는경우인 E-mail, Fax 등과 같은 항목의 View model의 base
    /// </summary>
    public class ElementVMs : ObservableCollection<ElementVM>
    {
        /// <summary>
        /// Stays 0 for instances built with the parameterless constructor, so CanAdd is false for
        /// them until a derived constructor sets it.
        /// </summary>
        public int MaxCount { get; protected set; }

        public bool CanAdd
        {
            get { return (this.MaxCount > this.Count); }
        }

        public ElementVMs()
        {
        }

        /// <summary>
        /// Runs for every add and remove, including those made while a derived constructor is
        /// filling the collection. One row hides its delete button so the last row cannot be
        /// removed from the UI; two or more rows all show it. With zero rows the loop simply does
        /// nothing.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if (this.Count == 1)
            {
                this[0].DeleteButtonVisibility = Visibility.Collapsed;
                return;
            }

            foreach (ElementVM item in this)
            {
                item.DeleteButtonVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Base version removes nothing and reports false; CommonTypeElementVMs overrides it to
        /// prune empty rows and return true.
        /// </summary>
        internal virtual bool RemoveInvalidItems()
        {
            return false;
        }
    }


    /// <summary>
    /// Common type formatted item의 View model
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CommonTypeElementVM<T> : ElementVM where T : CommonTypeElement
    {
        /// <summary>
        /// The wrapped data object; every property getter and setter in the derived classes reads
        /// or writes through it, so edits land directly in the caller's data.
        /// </summary>
        public T _item { get; protected set; }

        public override pbComboItem Type
        {
            // Looks up the combo entry matching the item's stored type; this relies on TypeList
            // having been set by SetComboboxInfo.
            get
            {
                return TypeList.Find(_item.Type);
            }
            set
            {
                // A null selection falls back to the first entry of TypeList, so TypeList must be
                // non-empty when null is assigned.
                if (value == null)
                    _item.Type = (CommonTypeElement.TYPE)TypeList[0].ItemValue;
                else
                    _item.Type = (CommonTypeElement.TYPE)value.ItemValue;

                OnPropertyChanged("Type");
            }
        }

        #region for select PB type 
        // set IsDropDownOpen false with click event(but, sometimes data transfer unstable within event) 

        private RelayCommand _customTypeComboBoxItemClickCommand;

        /// <summary>
        /// Created lazily on first read and then reused, so every binding shares one RelayCommand
        /// instance.
        /// </summary>
        public ICommand CustomTypeComboBoxItemClickCommand
        {
            get
            {
                if (_customTypeComboBoxItemClickCommand == null)
                    _customTypeComboBoxItemClickCommand = new RelayCommand(param => this.OnCustomTypeComboBoxItemClick(param));

                return _customTypeComboBoxItemClickCommand;
            }
        }

        private void OnCustomTypeComboBoxItemClick(object selectedItem)
        {
            // The custom entry opens the name editor; any other entry is simply assigned as the
            // new type.
            if ((selectedItem as pbComboItem).ItemValue == (int)PhonebookItem.PB_CUSTOMTYPE.CUSTOM)
            {
                // set default string value
                var value = "";
                if (!string.IsNullOrEmpty(_item.TypeString))
                {
                    value = PhonebookParseHelper.GetCustomTypeName(_item.TypeString);
                }
                var popup = new global::Phonebook.Popup.CustomTypeEditPopUp(value);
                PhonebookPlugin.ShowPopup(popup, Res.MNU_CustomSetting, true);
                // The dialog result and the entered name are read after ShowPopup returns, and the
                // item is only changed when the result is true.
                bool ok = popup.DialogResult;
                value = popup.CustomTypeName;

                if (ok)
                {
                    _item.Type = (CommonTypeElement.TYPE)(selectedItem as pbComboItem).ItemValue;
                    // For example, entering the name Home stores the type string "custom(Home)" on
                    // the item.
                    _item.TypeString = string.Format("custom({0})", value);
                    // Renames the custom entry in this row's TypeList, so the combo shows the name
                    // that was just stored.
                    foreach (pbComboItem item in TypeList)
                    {
                        if (item.ItemValue == (int)PhonebookItem.PB_CUSTOMTYPE.CUSTOM)
                        {
                            item.ItemName = PhonebookParseHelper.GetCustomTypeName(_item.GetTypeString());
                        }
                    }

                    // Assigning Type raises "Type", and raising "TypeList" afterwards makes the
                    // combo re-read the renamed entry.
                    Type = selectedItem as pbComboItem;
                    OnPropertyChanged("TypeList");
                }
            }
            else
                Type = selectedItem as pbComboItem;

            // The drop-down is closed on every path, including a cancelled popup, where the type
            // stays as it was.
            IsDropDownOpen = false;
        }

        private bool _isDropDownOpen = false;

        public bool IsDropDownOpen
        {
            get { return _isDropDownOpen; }
            set
            {
                _isDropDownOpen = value;
                OnPropertyChanged("IsDropDownOpen");
            }
        }
        #endregion

        /// <summary>
        /// The owner's handler is attached to this row's own PropertyChanged, so the owner hears
        /// about every property change raised here, starting with those raised inside
        /// SetComboboxInfo.
        /// </summary>
        public CommonTypeElementVM(T item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
        {
            if (item == null)
            {
                throw new ArgumentNullException("'item' should not be null!");
            }

            // Must be stored before SetComboboxInfo runs, because that method reads Type, which
            // reads the item.
            this._item = item;
            PropertyChanged += onItemPropertyChanged;
            SetComboboxInfo(types);
        }

        /// <summary>
        /// A null list leaves TypeList untouched and an empty one stops after storing it. When the
        /// item's current type is custom, the custom entry is renamed from the item's type string
        /// and the search stops at the first match.
        /// </summary>
        public void SetComboboxInfo(pbComboItems types)
        {
            if (types == null)
                return;
            // Works on the result of Clone rather than on the list passed in, because the custom
            // entry's name is rewritten per row below.
            this.TypeList = types.Clone() as pbComboItems;
            if (TypeList.Count == 0)
                return;
            if (Type.ItemValue == (int)PhonebookItem.PB_CUSTOMTYPE.CUSTOM)
            {
                HasCustomTypeSetting = true;
                foreach (pbComboItem item in TypeList)
                {
                    if (item.ItemValue == (int)PhonebookItem.PB_CUSTOMTYPE.CUSTOM)  // if custom exist
                    {
                        item.ItemName = PhonebookParseHelper.GetCustomTypeName(_item.GetTypeString());
                        // Backfills an empty type string on the item with the name just shown in
                        // the combo, so the item and the list agree.
                        if (string.IsNullOrEmpty(_item.TypeString))
                            _item.TypeString = item.ItemName;
                        break;
                    }
                }
            }
        }


    }



    #region 연락처에 진입하면 왔다갔다 하는]normal entry 
    public class NormalEntryVM : CommonTypeElementVM<NormalData>
    {
        /// <summary>
        /// The row text is the data item's Value; setting it writes through and raises "Text".
        /// </summary>
        public override string Text
        {
            get { return _item.Value; }

            set
            {
                _item.Value = value;
                this.OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Runs the normal constructor first, then marks the row as dummy data.
        /// </summary>
        public NormalEntryVM(NormalData item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged, bool isDummy)
            : this(item, types, onItemPropertyChanged)
        {
            IsDummyData = isDummy;
        }
        public NormalEntryVM(NormalData item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
            : base(item, types, onItemPropertyChanged)
        {
        }

        public override string ToString()
        {
            return Text;
        }
        public override bool IsEmpty
        {
            get
            {
                return ((CommonTypeElement)_item).IsEmpty;
            }
        }

    }

    public abstract class CommonTypeElementVMs<T> : ElementVMs where T : CommonTypeElement
    {
        /// <summary>
        /// The backing data list from the caller; the collection-changed handler adds and removes
        /// data items in this same list.
        /// </summary>
        protected List<T> _items;

        public CommonTypeElementVMs()
        {
        }

        /// <summary>
        /// Rows are built only for non-empty items and only until MaxCount rows exist. For example,
        /// 5 items with MaxCount 3, the second item being empty, give rows for items 1, 3 and 4.
        /// </summary>
        public CommonTypeElementVMs(List<T> items, pbComboItems types, int maxCount, PropertyChangedEventHandler onItemPropertyChanged)
        {
            _items = items;
            MaxCount = maxCount;
            if (items != null)
            {
                foreach (T item in items)
                {
                    // Checked before the emptiness test, so an exactly full collection stops at
                    // once instead of scanning the remaining items.
                    if(this.Count == this.MaxCount)
                        break;

                    if (item.IsEmpty)
                        continue;

                    this.Add(this.CreateInstance(item, types, onItemPropertyChanged));
                }
            }
            PropertyChanged += onItemPropertyChanged;

            // Subscribed only after the initial rows are added, so those items are not added to
            // _items a second time.
            CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionChanged);
        }

        internal abstract ElementVM CreateInstance(T item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged);

        /// <summary>
        /// Mirrors row changes into _items. Each added row's data item is appended and each removed
        /// row's data item is removed. Other actions such as Replace or Reset are not mirrored.
        /// </summary>
        protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    var elementVM = item as CommonTypeElementVM<T>;
                    _items.Add(elementVM._item);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    var elementVM = item as CommonTypeElementVM<T>;
                    _items.Remove(elementVM._item);
                }
            }
        }

        /// <summary>
        /// Drops every row whose IsEmpty is true; each removal also removes the data item from
        /// _items through the collection-changed handler.
        /// </summary>
        internal override bool RemoveInvalidItems()
        {
            // remove empty item
            for (int i = 0; i < Count; i++)
            {
                var element = this[i];

                if (element!=null && element.IsEmpty)
                {
                    this.Remove(element);
                    // Steps back one index because removal shifts the next row into the current
                    // slot, which would otherwise be skipped.
                    i--;
                }
            }

            // The loop only reaches rows that exist in the collection, so empty items the
            // constructor skipped are still in _items when this call receives the list and
            // MaxCount.
            PhonebookItem.RemoveExessedItems(_items, MaxCount);

            return true;
        }
    }
    public class NormalEntryVMs : CommonTypeElementVMs<NormalData>
    {
        public NormalEntryVMs(){}

        public NormalEntryVMs(List<NormalData> items, pbComboItems types, int maxCount, PropertyChangedEventHandler onItemPropertyChanged)
            : base(items, types, maxCount, onItemPropertyChanged)
        {

        }
        /// <summary>
        /// Factory used by the base constructor to wrap each non-empty data item in its row view
        /// model.
        /// </summary>
        internal override ElementVM CreateInstance(NormalData item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
        {
            return new NormalEntryVM(item, types, onItemPropertyChanged);
        }


    }
    #endregion
    #region 주소 address
    public class AddressVM : CommonTypeElementVM<Addresses>
    {

        /// <summary>
        /// Adds a FullAddress notification, since the combined address text includes the type.
        /// </summary>
        public override pbComboItem Type
        {
            get
            {
                return base.Type;
            }
            set
            {
                base.Type = value;
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        /// The row text is the extended address field, which address search also uses as plain
        /// text; setting it raises "Text" and "FullAddress".
        /// </summary>
        public override string Text
        {
            get
            {
                return AddrExt;
            }
            set
            {
                AddrExt = value;
                OnPropertyChanged("Text");
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        /// Address 특성 속성
        /// </summary>
        public Addresses.DOMESTIC_TYPE DomesticType
        {
            get { return _item.DomesticType; }
            set
            {
                _item.DomesticType = (value);
                OnPropertyChanged("DomesticType");
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        /// Country
        /// </summary>
        public string AddrCountry
        {
            get { return _item.AddrCountry; }
            set
            {
                _item.AddrCountry = value;
                OnPropertyChanged("AddrCountry");
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        /// region
        /// </summary>
        public string AddrRegion
        {
            get { return _item.AddrRegion; }
            set
            {
                _item.AddrRegion = value;
                OnPropertyChanged("AddrRegion");
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        /// 도시 시
        /// </summary>
        public string AddrLocality
        {
            get { return _item.AddrLocality; }
            set
            {
                _item.AddrLocality = value;
                this.OnPropertyChanged("AddrLocality");
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        /// 번지
        /// </summary>
        public string AddrStreet
        {
            get { return _item.AddrStreet; }
            set
            {
                _item.AddrStreet = value;
                OnPropertyChanged("AddrStreet");
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        /// 상세주소 address 검색에서는 text 로도 쓰임
        /// </summary>
        public string AddrExt
        {
            get { return _item.AddrExt; }
            set
            {
                _item.AddrExt = value;
                OnPropertyChanged("AddrExt");
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        /// 우편함번호
        /// </summary>
        public string AddrPobox
        {
            get { return _item.AddrPobox; }
            set
            {
                _item.AddrPobox = value;
                OnPropertyChanged("AddrPobox");
                OnPropertyChanged("FullAddress");
            }
        }
        /// <summary>
        ///  우편번호
        /// </summary>
        public string AddrPostalCode
        {
            get { return _item.AddrPostalCode; }
            set
            {
                _item.AddrPostalCode = value;
                OnPropertyChanged("AddrPostalCode");
                OnPropertyChanged("FullAddress");
            }
        }

        /// <summary>
        /// 전체주소 를 조합해준다
        /// </summary>
        public string FullAddress
        {
            // Built by the data item's ToString on each read, which is why every address setter
            // also raises "FullAddress".
            get
            {
                return _item.ToString();
            }
        }

        public AddressVM(Addresses item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
            : base(item, types, onItemPropertyChanged)
        {
        }
        public override bool IsEmpty
        {
            get
            {
                return ((CommonTypeElement)_item).IsEmpty;
            }
        }

    }
    public class AddressVMs : CommonTypeElementVMs<Addresses>
    {
        public AddressVMs(List<Addresses> items, pbComboItems types, int maxCount, PropertyChangedEventHandler onItemPropertyChanged)
            : base(items, types, maxCount, onItemPropertyChanged)
        {

        }

        internal override ElementVM CreateInstance(Addresses item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
        {
            return new AddressVM(item, types, onItemPropertyChanged);
        }
    }
    #endregion
    #region 회사 Organization
    public class OrganizationVM : CommonTypeElementVM<Organization>
    {
        /// <summary>
        /// Maps to the company name, so setting Text raises both "Name" and "Text".
        /// </summary>
        public override string Text
        {
            get { return Name; }

            set
            {
                Name = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// 회사 type 속성
        /// </summary>
        public CommonTypeElement.TYPE OrganizeType
        {
            // Reads and writes the same type field as the base Type property, but raises only
            // "OrganizeType".
            get { return ((CommonTypeElement)_item).Type; }
            set { ((CommonTypeElement)_item).Type = value; OnPropertyChanged("OrganizeType"); }
        }

        /// <summary>
        /// 회사 직위 속성
        /// </summary>
        public string Position
        {
            get { return _item.Position; }
            set
            {
                _item.Position = value;
                OnPropertyChanged("Position");
            }
        }

        /// <summary>
        /// 회사 부서 속성
        /// </summary>
        public string Department
        {
            get { return _item.Department; }
            set
            {
                _item.Department = value;
                OnPropertyChanged("Department");
            }
        }

        /// <summary>
        /// 회사이름 속성
        /// </summary>
        public string Name
        {
            get { return _item.Name; }
            set
            {
                _item.Name = value;
                OnPropertyChanged("Name");
            }
        }

       
        public OrganizationVM(PhonebookItem parentItem, Organization item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
            : base(item, types, onItemPropertyChanged)
        {
        }
        public override bool IsEmpty
        {
            get
            {
                return ((CommonTypeElement)_item).IsEmpty;
            }
        }

    }
    public class OrganizationVMs : CommonTypeElementVMs<Organization>
    {
        public OrganizationVMs(PhonebookItem parent, List<Organization> items, pbComboItems types, int maxCount, PropertyChangedEventHandler onItemPropertyChanged)
            : base(items, types, maxCount, onItemPropertyChanged)
        {

        }

        internal override ElementVM CreateInstance(Organization item, pbComboItems types, PropertyChangedEventHandler onItemPropertyChanged)
        {
            return new OrganizationVM(null, item, types, onItemPropertyChanged);
        }
    }
    #endregion
    #region 연락처 휴대폰, 일반, 등 전화번호 TelItem
    public class TelItemVM : ElementVM
    {

        /// <summary>
        /// Phone rows do not use the base Type and TypeList; they keep their own item and their own
        /// TelTypeList.
        /// </summary>
        private TelNumbers _item;

        private pbComboItems _telTypeList;
        public int MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; OnPropertyChanged("MaxLength"); }
        }

        private int _maxLength;

        private bool _isSpeedDialSupport;
        public bool IsSpeedDialSupport
        {
            get { return _isSpeedDialSupport; }
            set
            {
                _isSpeedDialSupport = value;
                OnPropertyChanged("IsSpeedDialSupport");
            }
        }
        public TelNumbers Item
        {
            get
            {
                return _item;
            }
        }
        #region for custom type
        /// <summary>
        /// Same latching behaviour as the base version, but the custom entry is found by
        /// TelTypeList.Find with the custom call type.
        /// </summary>
        public override bool HasCustomTypeSetting
        {
            get
            {
                if (TelTypeList != null)
                {
                    if (TelTypeList.Find(TelNumbers.TEL_TYPE.CUSTOM_CALL_TYPE) != null)
                        _hasCustomTypeSetting = true;
                }
                return _hasCustomTypeSetting;
            }
            set
            {
                _hasCustomTypeSetting = value;
                OnPropertyChanged("HasCustomTypeSetting");
            }
        }
        #endregion
        /// <summary>
        /// TelType property
        /// </summary>
        public pbComboItem TelType
        {
            // The getter has a side effect. When the item's type is 0 and the list is not empty,
            // it writes the first entry's value into the item before looking it up. For example, a
            // new number whose type is 0 becomes the first listed type as soon as the UI reads
            // TelType.
            get
            {
                if (TelTypeList == null)
                    return null;
                if (_item.Type == 0)
                {
                    if(TelTypeList.Count > 0)
                        _item.Type = (TelNumbers.TEL_TYPE)TelTypeList[0].ItemValue;
                }
                return TelTypeList.Find(_item.Type); 
            }
            set
            {
                // Also raises "ValidationRegEx" because the allowed characters depend on the type.
                _item.Type = (TelNumbers.TEL_TYPE)value.ItemValue;
                OnPropertyChanged("TelType");
                OnPropertyChanged("ValidationRegEx");
            }
        }
        public Visibility TypeComboBoxVisibility
        {
            get
            {
                // The combo is shown when there is a real choice, or when the only type is IP call
                // or SIP VoIP. A single mobile-type entry gives Collapsed. TelTypeList must not be
                // null here.
                if (TelTypeList.Count > 1 ||
                    (TelTypeList.Count == 1 && (this.TelType != null) && (this.TelType.ItemValue == (int)TelNumbers.TEL_TYPE.IPCALL_TYPE ||
                    this.TelType.ItemValue == (int)TelNumbers.TEL_TYPE.SIPVOIP_TYPE)))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        #region for select PB type 
        // set IsDropDownOpen false with click event(but, sometimes data transfer unstable within event) 

        private RelayCommand _customTypeComboBoxItemClickCommand;

        public ICommand CustomTypeComboBoxItemClickCommand
        {
            get
            {
                if (_customTypeComboBoxItemClickCommand == null)
                    _customTypeComboBoxItemClickCommand = new RelayCommand(param => this.OnCustomTypeComboBoxItemClick(param));

                return _customTypeComboBoxItemClickCommand;
            }
        }

        /// <summary>
        /// Same flow as the common-type version, but it uses the custom call type and TelType, and
        /// it stores the type string with a capital C, for example "Custom(Home)".
        /// </summary>
        private void OnCustomTypeComboBoxItemClick(object selectedItem)
        {
            if ((selectedItem as pbComboItem).ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM_CALL_TYPE)
            {
                // set default string value
                var value = "";
                if (!String.IsNullOrEmpty(_item.TypeString))
                {
                    value = PhonebookParseHelper.GetCustomTypeName(_item.TypeString);
                }
                var popup = new global::Phonebook.Popup.CustomTypeEditPopUp(value);
                PhonebookPlugin.ShowPopup(popup, Res.MNU_CustomSetting, true);
                bool ok = popup.DialogResult;
                value = popup.CustomTypeName;

                if (ok)
                {
                    _item.Type = (TelNumbers.TEL_TYPE)(selectedItem as pbComboItem).ItemValue;
                    _item.TypeString = string.Format("Custom({0})", value);
                    foreach (pbComboItem item in TelTypeList)
                    {
                        if (item.ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM_CALL_TYPE)
                        {
                            item.ItemName = PhonebookParseHelper.GetCustomTypeName(_item.GetTypeString());
                        }
                    }

                    // Re-assigning TelType raises "TelType" and "ValidationRegEx", and
                    // "TelTypeList" then refreshes the renamed custom entry.
                    TelType = selectedItem as pbComboItem;
                    OnPropertyChanged("TelTypeList");
                }
            }
            else
                TelType = selectedItem as pbComboItem;

            IsDropDownOpen = false;
        }

        private bool _isDropDownOpen = false;

        public bool IsDropDownOpen
        {
            get { return _isDropDownOpen; }
            set
            {
                _isDropDownOpen = value;
                OnPropertyChanged("IsDropDownOpen");
            }
        }
        #endregion
        #region for type combobox
        /// <summary>
        /// TelTypeList property
        /// </summary>
        public pbComboItems TelTypeList
        {
            get
            {
                return _telTypeList;
            }
            set
            {
                _telTypeList = value;
                OnPropertyChanged("TelTypeList");
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// TelContent property
        /// </summary>
        public string TelContent
        {
            get
            {
                return _item.Value;
            }
            set
            {
                _item.Value = value;
                OnPropertyChanged("TelContent");
            }
        }

        /// <summary>
        /// TelShortcut property
        /// </summary>
        public int TelShortcut
        {
            get
            {
                return _item.TelShortCut;
            }
            set { _item.TelShortCut = value; OnPropertyChanged("TelShortcut"); }
        }

        /// <summary>
        /// A shortcut value of -1 means no speed dial is assigned, so the shortcut display is
        /// hidden.
        /// </summary>
        public bool ShortcutVisual
        {
            get
            {
                return !(TelShortcut == -1);
            }
        }

        /// <summary>
        /// TelPlusFlag property
        /// </summary>
        public int TelPlusFlag { get; set; }

        private string _validationRegEx;
        /// <summary>
        /// The getter recomputes the pattern on every read, so a value assigned through the setter
        /// is replaced at the next get.
        /// </summary>
        public override string ValidationRegEx
        {
            get
            {
                // SIP VoIP, UIFN, ISDN and IP call types get an empty pattern, so no character
                // filter is applied to them.
                if (TelType != null)
                {
                    if (TelType.ItemValue == (int)TelNumbers.TEL_TYPE.SIPVOIP_TYPE
                        || TelType.ItemValue == (int)TelNumbers.TEL_TYPE.UIFN_TYPE
                        || TelType.ItemValue == (int)TelNumbers.TEL_TYPE.ISDN_TYPE
                        || TelType.ItemValue == (int)TelNumbers.TEL_TYPE.IPCALL_TYPE)
                    {
                        _validationRegEx = @"";
                        return _validationRegEx;
                    }
                }

                // The allowed dial characters are inserted into a regex character class, so regex
                // metacharacters in them must be escaped first.
                string s = Kies.Plugin.Phonebook.Data.PhoneNumberInputRule.DialChar;

                // Backslash is escaped first; otherwise the backslashes added by the later
                // replacements would be doubled again.
                s = s.Replace("\\", @"\\");
                s = s.Replace("^", @"\^");
                s = s.Replace("[", @"\[");
                s = s.Replace("]", @"\]");
                s = s.Replace("$", @"\$");
                s = s.Replace("(", @"\(");
                s = s.Replace(")", @"\)");
                s = s.Replace("|", @"\|");
                s = s.Replace("*", @"\*");
                s = s.Replace("+", @"\+");
                s = s.Replace("?", @"\?");
                s = s.Replace("{", @"\{");
                s = s.Replace("}", @"\}");
                // Escaping "-" stops it from forming a range inside the brackets.
                s = s.Replace("-", @"\-");

                // For example, dial characters "*#+" give the single-character pattern
                // "[0-9\*#\+]".
                _validationRegEx = @"[0-9" + s + "]";

                return _validationRegEx;
            }
            set
            {
                _validationRegEx = value;
            }

        }
        #endregion

        /// <summary>
        /// 연락처 번호에 대한 정보를 셋팅한다
        /// </summary>
        /// <param name="item"></param>
        /// <param name="telTypes"></param>
        /// <param name="maxLength"></param>
        /// <param name="isSpeedDialSupport"></param>
        public TelItemVM(TelNumbers item, pbComboItems telTypes, int maxLength, PropertyChangedEventHandler onItemPropertyChanged, bool isSpeedDialSupport, bool isDummy)
            : this(item, telTypes, maxLength, onItemPropertyChanged, isSpeedDialSupport)
        {
            IsDummyData = isDummy;
        }
        /// <summary>
        /// Stores the item, attaches the owner's handler, then copies the type list, so
        /// notifications raised by SetTelTypes already reach the owner.
        /// </summary>
        public TelItemVM(TelNumbers item, pbComboItems telTypes, int maxLength, PropertyChangedEventHandler onItemPropertyChanged, bool isSpeedDialSupport)
        {
            if (item == null && !IsDummyData)
            {
                throw new ArgumentNullException("'item' should not be null!");
            }
            
            this._item = item;
            PropertyChanged += onItemPropertyChanged;
            SetTelTypes(telTypes);
            MaxLength = maxLength;
            IsSpeedDialSupport = isSpeedDialSupport;
        }

        /// <summary>
        /// Type이 add되었을때 만 Set 해준다.
        /// </summary>
        /// <param name="telTypes"></param>
        public void SetTelTypes(pbComboItems telTypes)
        {
            if (telTypes != null)
            {
                // Assigns the field directly, so no "TelTypeList" notification is raised here.
                // Reading TelType below may already default the item's type to the first entry.
                this._telTypeList = telTypes.Clone() as pbComboItems;
                if (_telTypeList.Count > 0 && this.TelType != null)
                {
                    // A custom type renames every custom entry in the copied list and backfills an
                    // empty type string on the item.
                    if (this.TelType.ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM_CALL_TYPE)
                    {
                        HasCustomTypeSetting = true;
                        foreach (pbComboItem item in _telTypeList)
                        {
                            if (item.ItemValue == (int)TelNumbers.TEL_TYPE.CUSTOM_CALL_TYPE)
                            {
                                item.ItemName = PhonebookParseHelper.GetCustomTypeName(Item.GetTypeString());
                                if (string.IsNullOrEmpty(Item.TypeString))
                                    Item.TypeString = item.ItemName;
                            }
                        }
                    }
                    else if (this.TelType.ItemValue == 0)
                    {
                        // Reached when the matched entry's value is zero; it assigns the first
                        // entry through the setter, which raises "TelType" and "ValidationRegEx".
                        this.TelType = this._telTypeList[0];
                    }
                }
            }
        }

        public override string ToString()
        {
            return TelContent;
        }
        /// <summary>
        /// Whole-item emptiness, used when empty rows are pruned; IsEmptyTelnum below reports only
        /// the data item's own number-emptiness check.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return _item.IsEmpty;
            }
        }
        public bool IsEmptyTelnum
        {
            get
            {
                return _item.IsEmptyTelNum;
            }
        }
    }
    #endregion
}
