/*
 * Wraps one PhonebookItem as a bindable row and exposes its names, telephone numbers, emails, URL
 * and groups as properties that read and write the item directly. Telephone numbers use the first
 * three slots of TelNum. Key email and URL use slot 0, while the private and office emails are
 * found by their type tag. ItemChecked keeps the parent list's CurrentMembers and IsAllChecked in
 * step with this row's checkbox, and sets the parent's IsItemActing to true while it changes them.
 * Only ItemChecked and ItemChanged raise change notifications; the other setters update the item
 * silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalleVex.Common.Data;
using CalleVex.UI.Common;

using System.ComponentModel;

using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;

using System.Windows;

namespace CalleVex.Widget.PhoneBook.ViewModel
{
    #region PhonebookItemViewModel

    public class PhonebookItemViewModel : ViewModelBase
    {
        PhonebookListViewModel _parentList;
        PhonebookItem _phonebookitem = null;
        bool _isItemChecked = false;
        /// <summary>
        /// Items with this flag set are counted by ItemChecked to decide how many checked members
        /// make up "all checked".
        /// </summary>
        public bool ViewedCurrentItem { get; set; }
        // phonebook supports additional display names
        private bool _isDisplayNameSupported = true;

        /// <summary>
        /// With a null item the constructor returns before storing anything, so both the parent and
        /// the item stay null; ThumbnailPath still works then, but most other members dereference
        /// one of them.
        /// </summary>
        public PhonebookItemViewModel(PhonebookListViewModel parentList, PhonebookItem item, bool isDisplayNameSupported)
        {
            if( null == item)
                return;
            _parentList = parentList;
            _phonebookitem = item;
            _isDisplayNameSupported = isDisplayNameSupported;

        }
        /// <summary>
        /// The comparison is exact and case-sensitive, so only the string "ko-KR" gives true.
        /// </summary>
        private bool IsCultureKorea()
        {
            return RegistryManager.LanguageCulture == "ko-KR";
        }
        public PhonebookItem PhonebookItem
        {
            get { return _phonebookitem; }
        }
        public string SyncAccountName
        {
            get { return _phonebookitem.SyncAccountName; }
        }
        public int RecordID
        {
            get { return _phonebookitem.RecordID; }
        }
        public string PhonebookDisplayName
        {
            get 
            { 
                // The stored display name is used only when it is non-empty and display names are
                // supported; otherwise one is built from the name parts, for example when
                // DisplayName is "".
                if(_phonebookitem.DisplayName!=null && _phonebookitem.DisplayName.Length>0 && _isDisplayNameSupported) 
                    return _phonebookitem.DisplayName;
                return PhonebookEditPopupHelper.ComposeDisplayNameFromName(_phonebookitem);
            }
            set 
            {
                // The value is stored even when display names are unsupported, in which case the
                // getter keeps ignoring it.
                _phonebookitem.DisplayName = value;
            }
        }
        public string FirstName
        {
            get 
            { 
                return _phonebookitem.FirstName;
            }
            set 
            {
                _phonebookitem.FirstName = value;
            }
        }
        public string LastName
        {
            get 
            {
                return _phonebookitem.LastName;
            }
            set 
            {
                _phonebookitem.LastName = value;
            }
        }
        public String KeyNumber
        {
            get 
            {
                return _phonebookitem.KeyNumber;
            }
            set
            {
                // The key number is mirrored into telephone slot 0, which is created if empty, so
                // Number1 reads the same value afterwards.
                _phonebookitem.KeyNumber = value;
                if (_phonebookitem.TelNum[0] == null)
                {
                    _phonebookitem.TelNum[0] = new TelNumbers();
                }
                _phonebookitem.TelNum[0].TelNum = value;
            }
        }
        public String Number1
        {
            get
            {
                // Slot 0 is read directly; only the setters create it when it is missing.
                return _phonebookitem.TelNum[0].TelNum;
            }
            set
            {
                if (_phonebookitem.TelNum[0] == null)
                {
                    _phonebookitem.TelNum[0] = new TelNumbers();
                }
                _phonebookitem.TelNum[0].TelNum = value;
            }
        }
        public IconType Number1_Type
        {
            get
            {
                // A number equal to "" yields the zero value of IconType, so no type icon is
                // chosen for an empty slot.
                if (_phonebookitem.TelNum[0].TelNum != "")
                {
                    return pbComboItem.GetTelTypeIcon(_phonebookitem.TelNum[0].TelType);
                }
                return 0;
            }
        }
        public String Number2
        {
            get
            {
                return _phonebookitem.TelNum[1].TelNum;
            }
            set
            {
                if (_phonebookitem.TelNum[1] == null)
                {
                    _phonebookitem.TelNum[1] = new TelNumbers();
                }
                _phonebookitem.TelNum[1].TelNum = value;
            }
        }
        public IconType Number2_Type
        {
            get
            {
                // Same rule as Number1_Type, applied to slot 1.
                if (_phonebookitem.TelNum[1].TelNum != "")
                {
                    return pbComboItem.GetTelTypeIcon(_phonebookitem.TelNum[1].TelType);
                }
                return 0;
            }
        }
        public String Number3
        {
            get
            {
                return _phonebookitem.TelNum[2].TelNum;
            }
            set
            {
                if (_phonebookitem.TelNum[2] == null)
                {
                    _phonebookitem.TelNum[2] = new TelNumbers();

                }
                _phonebookitem.TelNum[2].TelNum = value;
            }
        }
        public IconType Number3_Type
        {
            get
            {
                // Same rule, applied to slot 2.
                if (_phonebookitem.TelNum[2].TelNum != "")
                {
                    return pbComboItem.GetTelTypeIcon(_phonebookitem.TelNum[2].TelType);
                }
                return 0;
            }
        }
        public String KeyEmail
        {
            get
            {
                // Slot 0 is taken whatever its type tag, unlike Email_Private and Email_Office,
                // which search by type.
                return _phonebookitem.Email[0].Value;
            }
            set
            {
                if (_phonebookitem.Email[0] == null)
                {
                    _phonebookitem.Email[0] = new NormalData();
                }
                _phonebookitem.Email[0].Value = value;
            }
        }
        public String Email_Private
        {
            get
            {
                // The first entry tagged EMAIL_PERSONAL wins; with none, the result is "".
                foreach (NormalData email in _phonebookitem.Email)
                {
                    if (email.Type == NormalData.TYPE.EMAIL_PERSONAL)
                    {
                        return email.Value;
                    }
                }
                return "";
            }
            set
            {
                // Only an existing personal entry is updated; when there is none, the value is
                // dropped and no entry is added.
                foreach (NormalData email in _phonebookitem.Email)
                {
                    if (email.Type == NormalData.TYPE.EMAIL_PERSONAL)
                    {
                        email.Value = value;
                        return;
                    }
                }
            }
        }
        public String Email_Office
        {
            get
            {
                // The first entry tagged EMAIL_OFFICE wins; with none, the result is "".
                foreach (NormalData email in _phonebookitem.Email)
                {
                    if (email.Type == NormalData.TYPE.EMAIL_OFFICE)
                    {
                        return email.Value;
                    }
                }
                return "";
            }
            set
            {
                // As with the private email, a missing office entry means the assignment has no
                // effect.
                foreach (NormalData email in _phonebookitem.Email)
                {
                    if (email.Type == NormalData.TYPE.EMAIL_OFFICE)
                    {
                        email.Value = value;
                        return;
                    }
                }
            }
        }
        public String URL
        {
            get
            {
                // Both accessors use Url slot 0 and never create it.
                return _phonebookitem.Url[0].Value;
            }

            set
            {
                _phonebookitem.Url[0].Value = value;

            }
        }
        public String CompanyName
        {
            get
            {
                return _phonebookitem.CompanyName;
            }
            set
            {
                _phonebookitem.CompanyName = value;
            }
        }
        public String NickName
        {
            get
            {
                return _phonebookitem.NickName;
            }
            set
            {
                _phonebookitem.NickName = value;

            }
        }
        public String ThumbnailPath
        {
            get
            {
                // Notification 이슈 때문에 phonebookitem이 null인 경우 처리
                if(_phonebookitem != null && _phonebookitem.ThumbNailPath != null)
                    return _phonebookitem.ThumbNailPath;
                else
                    return "pack://application:,,,/CalleVex.Widget.PhoneBook;component/images/tmpPlus.png";
            }
        }
        /// <summary>
        /// Taken from the parent list, so every row follows the list's current view style.
        /// </summary>
        public WidgetListViewStyle ViewType
        {
            get { return _parentList.ViewType; }
        }
        public bool ItemChecked
        {
            get { return _isItemChecked; }
            set
            {
                _isItemChecked = value;
                OnPropertyChanged("ItemChecked");

                // The number of rows with ViewedCurrentItem set is the target for "all checked".
                // For example, with 5 rows of which 3 are viewed, memberCount is 3.
                int memberCount = 0;
                foreach (PhonebookItemViewModel item in _parentList.ItemVMs)
                {
                    if (item.ViewedCurrentItem == true)
                        memberCount++;
                }

                if (_isItemChecked)
                {
                    // The Contains check keeps a row from being added to CurrentMembers twice.
                    if (!_parentList.CurrentMembers.Contains(this))
                    {
                        // IsItemActing is raised while this row edits the parent's membership and
                        // lowered again right after.
                        _parentList.IsItemActing = true;

                        // 1개인데 해당 아이템 체크박스가 false (CurrentMember 자는 포함되나 CurrentMembers에 포함되지 않는 경우)
                        if (_parentList.CurrentMembers.Count == 1 && _parentList.CurrentMember != null && _parentList.CurrentMember.ItemChecked == false)
                        {
                            _parentList.CurrentMembers.Remove(_parentList.CurrentMember);
                        }
                        _parentList.CurrentMembers.Add(this);
                        _parentList.IsItemActing = false;
                    }
                    // Continuing the example, once CurrentMembers holds 3 rows the parent's
                    // IsAllChecked becomes true.
                    if (_parentList.CurrentMembers.Count == memberCount)
                    {
                        _parentList.IsItemActing = true;
                        _parentList.IsAllChecked = true;
                        _parentList.IsItemActing = false;
                    }
                }
                else if (_isItemChecked == false)
                {
                    _parentList.IsItemActing = true;
                    // The last remaining member is never removed. If this row is the only entry in
                    // CurrentMembers, unchecking leaves it there, though IsAllChecked is still
                    // cleared below.
                    if (_parentList.CurrentMembers.Contains(this) && _parentList.CurrentMembers.Count != 1)
                    {
                        _parentList.CurrentMembers.Remove(this);
                    }
                    // Any uncheck clears IsAllChecked, whether or not this row was a member.
                    _parentList.IsAllChecked = false;
                    _parentList.IsItemActing = false;
                }
            }
        }

        public bool ItemChanged
        {
            get
            {
                return _phonebookitem.bItemChanged;
            }
            set
            {
                // Writes through to the model's bItemChanged flag and then notifies bindings.
                _phonebookitem.bItemChanged = value;
                OnPropertyChanged("ItemChanged");
            }
        }

        public string Groups
        {
            get
            {
                // Group names are joined with ";" and no trailing separator, so groups A and B
                // give "A;B"; a null Groups list gives "".
                string strGroup = "";
                if (_phonebookitem.Groups != null)
                {
                    foreach (PhoneBookGroupItem item in _phonebookitem.Groups)
                    {
                        if (strGroup.Length != 0)
                        {
                            strGroup = strGroup + ";";
                        }
                        strGroup = strGroup + item.ValidName;
                    }
                }
                return strGroup;
            }
        }
    }
    #endregion
}
