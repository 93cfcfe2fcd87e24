/*
 * Wraps one contact for binding: the name, office, manager and favorite setters write straight
 * into the contact, then raise both this object's notification and the shared change path. The
 * five entry lists and the group edit list are built on first read from the contact's lists and
 * the profile's combo items and limits, then cached. Every entry edit reaches
 * OnElementPropertyChanged, which sets IsDataChanged and passes the event on to the handler given
 * at construction. Update repoints a recycled row at another contact's state and drops the cached
 * lists so the next read rebuilds them. Clone builds a new view model over a copy of the contact.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.MVVM;
using Phonebook.ViewModels;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// One contact as the list, the card and the edit view show it. The entry lists (numbers,
    /// e-mails, messengers, addresses, organizations) are built from the contact's own lists under
    /// the profile's types and limits, and an add or delete in them is made in the contact at once.
    /// ApplyChanged drops the entries left empty.
    /// </summary>
    public class PhonebookDetailViewModel : ViewModelBase, ICloneable
    {
        /// <summary>
        /// The contact every property reads and writes in place; the default constructor gives an
        /// empty one.
        /// </summary>
        private PhonebookItem _item;
        /// <summary>
        /// May be null; then combo items are null, every limit is 0, SupportMultiGroup is false and
        /// MultiGroupLimit is 1.
        /// </summary>
        private PhonebookProfile _profile;
        private PhonebookGroupListViewModel _groupVMs;
        /// <summary>
        /// This field, the undo manager and the SIM count check are only held here to be carried
        /// over by Update and Clone.
        /// </summary>
        private ShortcutItems _shortcutItems;
        private UndoManager<object> _undoManager;
        private SIMCurrentDataCountCheck _simCurrentDataCountCheck;
        /// <summary>
        /// Handler passed in at construction; OnElementPropertyChanged forwards every entry and
        /// property change to it when it is set.
        /// </summary>
        private PropertyChangedEventHandler _onItemPropertyChanged;

        /// <summary>
        /// These list caches stay null until their property is first read, and Update clears them
        /// again.
        /// </summary>
        private TelNumVMs _telItemList;
        private NormalEntryVMs _emailItemList;
        private NormalEntryVMs _messengerItemList;
        private AddressVMs _addressItemList;
        private OrganizationVMs _organizationItemList;
        private PhonebookGroupViewModelListForEditView _groupVMsForEditView;
        /// <summary>
        /// Set to true by any entry change or delete; nothing in this class sets it back to false.
        /// </summary>
        private bool _isDataChanged;

        /// <summary>
        /// An empty row that the list's virtualizing panel fills through Update.
        /// </summary>
        public PhonebookDetailViewModel()
        {
            _item = new PhonebookItem();
        }

        /// <summary>
        /// onItemPropertyChanged, when given, is told of every change made in an entry.
        /// </summary>
        public PhonebookDetailViewModel(PhonebookProfile profile, PhonebookItem item, PhonebookGroupListViewModel groupVMs, ShortcutItems shortcutItems,
            UndoManager<object> undoManager, ref SIMCurrentDataCountCheck simCurrentDataCountCheck, PropertyChangedEventHandler onItemPropertyChanged)
        {
            _profile = profile;
            _item = item;
            _groupVMs = groupVMs;
            _shortcutItems = shortcutItems;
            _undoManager = undoManager;
            // The ref argument is only read here; the field takes its value at this moment.
            _simCurrentDataCountCheck = simCurrentDataCountCheck;
            _onItemPropertyChanged = onItemPropertyChanged;

            // The default constructor, Update and a null profile all leave the dial-character rule
            // as it was.
            if (profile != null)
            {
                Data.PhoneNumberInputRule.DialChar = profile.DialChar;
            }
        }

        #region contact

        public PhonebookItem Item
        {
            get { return _item; }
        }

        public PhonebookProfile Profile
        {
            get { return _profile; }
        }

        public string SyncAccountName
        {
            get { return _item.SyncAccountName; }
        }

        public override string DisplayName
        {
            // Composed from the name fields on each read; the FirstName setter raises only
            // "FirstName", not DisplayName.
            get { return PhonebookItemHelper.ComposeDisplayNameFromName(_item); }
        }

        public string FirstName
        {
            get { return _item.FirstName; }
            set
            {
                _item.FirstName = value;
                // OnItemChanged both notifies the binding and marks the row changed through the
                // shared path.
                OnItemChanged("FirstName");
            }
        }

        public string OfficeLocation
        {
            get { return _item.OfficeLocation; }
            set
            {
                _item.OfficeLocation = value;
                OnItemChanged("OfficeLocation");
            }
        }

        public string Manager
        {
            get { return _item.Manager; }
            set
            {
                _item.Manager = value;
                OnItemChanged("Manager");
            }
        }

        public bool Favorite
        {
            get { return _item.Favorite; }
            set
            {
                _item.Favorite = value;
                OnItemChanged("Favorite");
            }
        }

        /// <summary>
        /// The names of the contact's groups, as the list shows them.
        /// </summary>
        public string GroupNames
        {
            get
            {
                // A null group list gives an empty string; an empty list gives the same through
                // Join.
                if (_item.Groups == null)
                {
                    return string.Empty;
                }
                // For groups named "Family" and "Work" this yields "Family, Work".
                return string.Join(", ", _item.Groups.Select(group => group.GroupName).ToArray());
            }
        }

        public bool IsDataChanged
        {
            get { return _isDataChanged; }
            set
            {
                _isDataChanged = value;
                // Raised even when the value is unchanged.
                OnPropertyChanged("IsDataChanged");
            }
        }

        /// <summary>
        /// The name group of the merge list that this contact is in.
        /// </summary>
        public MergeItemGroup MergeItem { get; set; }

        #endregion

        #region groups

        public bool SupportMultiGroup
        {
            get { return _profile != null && _profile.SupportMultiGroup; }
        }

        public int MultiGroupLimit
        {
            // Without a profile a contact may be in only one group.
            get { return _profile == null ? 1 : _profile.GroupDuplicateMaxCount; }
        }

        /// <summary>
        /// The groups of the contact's account, each checked when the contact is in it.
        /// </summary>
        public PhonebookGroupViewModelListForEditView GroupVMsForEditView
        {
            get
            {
                // Built once, and only when the group list has items; otherwise it stays null and
                // the next read tries again.
                if (_groupVMsForEditView == null && _groupVMs != null && _groupVMs.Items != null)
                {
                    // With several accounts supported, only the groups of the contact's own sync
                    // account are offered.
                    bool filterSyncAccount = _profile != null && _profile.IsMultipleAccountSupport;
                    bool mustHaveDefaultGroup = _profile != null && _profile.MustHaveDefaultGroup;
                    _groupVMsForEditView = new PhonebookGroupViewModelListForEditView(_groupVMs, _item.SyncAccountName, _item, filterSyncAccount, mustHaveDefaultGroup);
                }
                return _groupVMsForEditView;
            }
        }

        /// <summary>
        /// The group last checked in the edit view.
        /// </summary>
        public PhonebookGroupViewModelForEditView GroupVMForEditView { get; set; }

        #endregion

        #region entry lists

        public TelNumVMs TelItemList
        {
            get
            {
                if (_telItemList == null)
                {
                    // Speed dial is off without a profile; the last three constructor arguments
                    // are passed as null.
                    _telItemList = new TelNumVMs(_item.TelNum, GetComboItems(p => p.GetTelComboItems()), GetLimit(p => p.TelNumMaxByte),
                        OnElementPropertyChanged, _profile != null && _profile.IsSpeedDialSupport, null, null, null);
                }
                return _telItemList;
            }
        }

        public NormalEntryVMs EmailItemList
        {
            get
            {
                if (_emailItemList == null)
                {
                    _emailItemList = new NormalEntryVMs(_item.Email, GetComboItems(p => p.GetEmailComboItems()), GetLimit(p => p.EmailMaxCnt), OnElementPropertyChanged);
                }
                return _emailItemList;
            }
        }

        public NormalEntryVMs MessengerItemList
        {
            get
            {
                if (_messengerItemList == null)
                {
                    _messengerItemList = new NormalEntryVMs(_item.Messenger, GetComboItems(p => p.GetMessengerComboItems()), GetLimit(p => p.ImMaxCnt), OnElementPropertyChanged);
                }
                return _messengerItemList;
            }
        }

        public AddressVMs AddressItemList
        {
            get
            {
                if (_addressItemList == null)
                {
                    _addressItemList = new AddressVMs(_item.Address, GetComboItems(p => p.GetAddressComboItems()), GetLimit(p => p.AddressMaxCount), OnElementPropertyChanged);
                }
                return _addressItemList;
            }
        }

        public OrganizationVMs OrganizationItemList
        {
            get
            {
                if (_organizationItemList == null)
                {
                    _organizationItemList = new OrganizationVMs(_item, _item.CompanyList, GetComboItems(p => p.GetOrgCombItems()), GetLimit(p => p.OrganizationMaxCount), OnElementPropertyChanged);
                }
                return _organizationItemList;
            }
        }

        /// <summary>
        /// Without a profile the lists get null combo items instead of the profile's types.
        /// </summary>
        private pbComboItems GetComboItems(Func<PhonebookProfile, pbComboItems> get)
        {
            return _profile == null ? null : get(_profile);
        }

        /// <summary>
        /// Without a profile every entry list gets a limit of 0.
        /// </summary>
        private int GetLimit(Func<PhonebookProfile, int> get)
        {
            return _profile == null ? 0 : get(_profile);
        }

        /// <summary>
        /// Deletes a number from the contact.
        /// </summary>
        public void OnDelTelNum(object telItem)
        {
            TelItemVM vm = telItem as TelItemVM;
            // Reading TelItemList builds it if needed; when Remove returns false, nothing is
            // raised and IsDataChanged keeps its value.
            if (vm != null && TelItemList.Remove(vm))
            {
                OnPropertyChanged("TelItemList");
                IsDataChanged = true;
            }
        }

        /// <summary>
        /// Deletes an entry from one of the entry lists; propertyName is what the view re-reads then.
        /// </summary>
        public void OnVMCollectionItemDeleted(ElementVMs collection, ElementVM item, string propertyName)
        {
            // A null collection, or an item that is not in it, changes nothing.
            if (collection != null && collection.Remove(item))
            {
                OnPropertyChanged(propertyName);
                IsDataChanged = true;
            }
        }

        /// <summary>
        /// Drops the entries left empty from the lists and so from the contact.
        /// </summary>
        public void ApplyChanged()
        {
            // Runs backwards so RemoveAt never shifts an index still to be visited; for [a, empty,
            // empty], i=2 and i=1 are removed and i=0 is kept. Reading the five list properties
            // here builds any list not yet built.
            for (int i = TelItemList.Count - 1; i >= 0; i--)
            {
                if (TelItemList[i].IsEmpty)
                {
                    TelItemList.RemoveAt(i);
                }
            }
            // These four lists prune themselves through RemoveInvalidItems; only the number list
            // is pruned by this loop.
            EmailItemList.RemoveInvalidItems();
            MessengerItemList.RemoveInvalidItems();
            AddressItemList.RemoveInvalidItems();
            OrganizationItemList.RemoveInvalidItems();
        }

        private void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Set before forwarding, so the handler already sees the row marked changed.
            IsDataChanged = true;
            if (_onItemPropertyChanged != null)
            {
                _onItemPropertyChanged(sender, e);
            }
        }

        private void OnItemChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
            // Passes this view model as the sender, so the handler gets the same signature as for
            // entry edits.
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Shows another contact in this row (a recycled row of the list's virtualizing panel).
        /// </summary>
        public void Update(PhonebookDetailViewModel source)
        {
            // The contact is shared with the source, not copied; edits through either row change
            // the same item.
            _item = source._item;
            _profile = source._profile;
            _groupVMs = source._groupVMs;
            _shortcutItems = source._shortcutItems;
            _undoManager = source._undoManager;
            _simCurrentDataCountCheck = source._simCurrentDataCountCheck;
            _onItemPropertyChanged = source._onItemPropertyChanged;
            // IsDataChanged and GroupVMForEditView are not taken from the source and keep this
            // row's values.
            MergeItem = source.MergeItem;
            // Cleared so that the next read rebuilds each list from the new contact and profile.
            _telItemList = null;
            _emailItemList = null;
            _messengerItemList = null;
            _addressItemList = null;
            _organizationItemList = null;
            _groupVMsForEditView = null;
            // Lets bindings re-read every property of the new contact.
            RefreshAllProperties();
        }

        /// <summary>
        /// A view model of a copy of the contact, under the same profile and groups.
        /// </summary>
        public object Clone()
        {
            // The ref parameter needs a variable, so a local copy of the field is passed.
            SIMCurrentDataCountCheck simCurrentDataCountCheck = _simCurrentDataCountCheck;
            // The profile, groups, shortcuts, undo manager and handler are shared with this row;
            // only the contact is cloned, and the new row starts with IsDataChanged false and no
            // lists built.
            return new PhonebookDetailViewModel(_profile, _item.Clone() as PhonebookItem, _groupVMs, _shortcutItems, _undoManager, ref simCurrentDataCountCheck, _onItemPropertyChanged);
        }
    }
}
