/*
 * Edits one phonebook contact in a popup. The constructor clones the passed contact, group list
 * and group-match list, fills the shared type lists behind every combo box, and then
 * SettingUpdateItem copies the clone into the controls. The form holds two sets of controls: a
 * short set (names, phones a–d, first email, first address) and a numbered detail set (phones
 * 1–14, addresses 1–3, emails 1–3). LostFocus handlers copy values between twins in both sets.
 * Group membership lives in the _categoryList check flags and shortcuts in _shortcutDataList, and
 * ui_btnOK_Click validates, writes the controls back into Item and sets isValidate, which Popup
 * reads once the frame returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Windows.Threading;

using CalleVex.Common.Util;
using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;

using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using CalleVex.Widget.PhoneBook;
using CalleVex.Widget.PhoneBook.Data;
using CalleVex.Widget.PhoneBook.Popups;

using Res = CalleVex.Common.Resources.Res;

namespace CalleVex.Widget.PhonebookEditPopup
{
    public partial class PhonebookEditPopup_LOCAL : UserControl
    {
        /// <summary>
        /// Used with Dispatcher.BeginInvoke in ui_btnOK_Click, so SetUIFocusFunction runs later at
        /// idle priority instead of inside the click; the int picks the target, 0 for the name
        /// boxes and 1 for the first phone box.
        /// </summary>
        private delegate void SetUIFocus(int value);

        /// <summary>
        /// True when the program language is Korean or English; then ui_tbxFirstName shows
        /// Item.LastName and ui_tbxLastName shows Item.FirstName. SettingUpdateItem swaps on load
        /// and ui_btnOK_Click swaps back on save, so a contact round-trips unchanged as long as
        /// both sides test this same flag.
        /// </summary>
        private bool _nameChanged = false;
        /// <summary>
        /// Chooses the date-type controls: true shows the three-state ui_btnDateData*_Korea
        /// buttons, whose caption carries the type; false shows the two-state ui_btnDateData1/2
        /// buttons, whose IsChecked carries it.
        /// </summary>
        private bool _supportCalendarLeaf = false;
        /// <summary>
        /// True only when the constructor got a non-empty icon path; then the photo area offers a
        /// menu with photo and icon entries instead of the single add-photo button.
        /// </summary>
        private bool _supportIcon = false;

        // 확인을 눌렀을 때 true로 설정 해 준다.
        public bool isValidate { get; set; }

        /// <summary>
        /// The working copy the dialog edits: a clone of the passed contact, or null for a new
        /// contact until OK, a shortcut click or a photo choice creates one. Cancel and Unloaded
        /// reset it to null unless isValidate is set, so a caller only sees it after a successful
        /// OK.
        /// </summary>
        public PhonebookItem Item { set; get; }
        /// <summary>
        /// Group-match rows for this contact, cloned from the caller. The check handlers edit it as
        /// boxes change, and OK replaces its contents with one row per checked non-default
        /// category, each carrying only GROUP_ID.
        /// </summary>
        public GroupMatchItems MatchList { get; set; }
        /// <summary>
        /// Groups created through ui_btnSetGroup_Click during this session. It stays null until the
        /// first one is made, and Popup returns it to the caller.
        /// </summary>
        public PhoneBookGroupItems NewGroupList { get; set; }

        /// <summary>
        /// Upper bound handed to ChooseShortcut2 as its Maximum.
        /// </summary>
        private int _shortcutLimit = 1000;
        /// <summary>
        /// Shortcut entries (phone text plus shortcut number) shown in the pad. The constructor
        /// takes the caller's list as passed, without the Clone used for groups and matches. The
        /// shortcut handlers add, renumber and remove entries in it before OK runs.
        /// </summary>
        private ShortcutDatas _shortcutDataList = new ShortcutDatas();

        /// <summary>
        /// Clone of the caller's groups. It is read once to build _categoryList and later used to
        /// allocate record IDs for newly created groups.
        /// </summary>
        private PhoneBookGroupItems _groupList = new PhoneBookGroupItems();
        /// <summary>
        /// One row per group, bound as the ItemsSource of ui_cbbGroup. The Checked flags here are
        /// what OK turns into MatchList and what the summary text box lists.
        /// </summary>
        private ObservableCollection<CategoryListItem> _categoryList = new ObservableCollection<CategoryListItem>();
        private pbComboItems _dateList = new pbComboItems();
        /// <summary>
        /// Phone types shared by all eighteen phone combo boxes. A combo index is a position in
        /// this list, not a type code. FindTelTypeIndex maps a TEL_TYPE to a position on load, and
        /// pbComboItem.FindTelTypeValue maps the selected entry back on save.
        /// </summary>
        private pbComboItems _telTypeList = new pbComboItems();
        /// <summary>
        /// These four lists back the email, URL, address-area and address-type combos.
        /// FindNormalTypeIndex reaches them by the listType codes 0, 1, 2 and anything else,
        /// respectively.
        /// </summary>
        private pbComboItems _emailTypeList = new pbComboItems();
        private pbComboItems _urlTypeList = new pbComboItems();
        private pbComboItems _addrTypeList = new pbComboItems();
        private pbComboItems _addrAreaList = new pbComboItems();

        /// <summary>
        /// Blood-type captions for ui_cbbBlood; index 4, the last entry, is the constructor
        /// default. SettingUpdateItem and OK pass only indices through Item.ConvertBloodToIndex and
        /// ConvertIndexToBlood, so the order here decides which caption each stored index shows.
        /// </summary>
        public string[] _bloodType = new string[] { Res.PHB_BLOOD_TYPE_1, Res.PHB_BLOOD_TYPE_2, Res.PHB_BLOOD_TYPE_3, Res.PHB_BLOOD_TYPE_4, Res.PHB_None };

        /// <summary>
        /// Filled only by MakeCountryList, with distinct English region names.
        /// </summary>
        private pbCountryItems _countryList = new pbCountryItems();

        /// <summary>
        /// Icon file path handed to PhoneIconEditPopup.Popup when the user picks an icon.
        /// </summary>
        private string _iconFilePath = "";

        /// <summary>
        /// Order matters here. The clone and the category rows come first, then every combo gets
        /// its ItemsSource and default index, LostFocus mirroring is hooked and _nameChanged is
        /// decided. Only then does SettingUpdateItem overwrite the defaults with the contact's
        /// values, because it reads all of these.
        /// </summary>
        public PhonebookEditPopup_LOCAL(IDeviceProfile profile, 
                                        PhonebookItem pbItem, PhoneBookGroupItems groupList, 
                                        GroupMatchItems matchList, ShortcutDatas shortcutData, bool supportCalendarLeaf, string iconFilePath)
        {
            InitializeComponent();

            // When the control unloads without a successful OK, the handler drops Item so a
            // half-edited clone is not kept.
            Unloaded += PhonebookEditPopup_LOCAL_Unloaded;

            if (pbItem != null)
            {
                // Editing a clone leaves the caller's contact untouched until the caller takes the
                // returned item; a null pbItem leaves Item null for a new contact.
                this.Item = (PhonebookItem)pbItem.Clone();
            }

            _supportCalendarLeaf = supportCalendarLeaf;

            if (iconFilePath != null && iconFilePath.Length > 0)
            {
                _supportIcon = true;
                _iconFilePath = iconFilePath;
            }
            else
            {
                _supportIcon = false;
            }

            // matchList is dereferenced without a null test, so callers must pass a list, possibly
            // empty. A null groupList is accepted and becomes an empty collection.
            MatchList = matchList.Clone() as GroupMatchItems;
            if (groupList == null)
            {
                _groupList = new PhoneBookGroupItems();
            }
            else
            {
                _groupList = (PhoneBookGroupItems)groupList.Clone();
            }
            // groupListindex is the position of the current group in _groupList. defaultIndex
            // records which row gets checked after the loop when no real membership was found, and
            // -1 means none.
            int groupListindex = -1;
            int defaultIndex = -1;

            foreach (PhoneBookGroupItem group in _groupList)
            {
                CategoryListItem item = new CategoryListItem();
                item.GroupName = group.GroupName;
                item.RecordID = group.RecordID;
                groupListindex++;
                // For an existing contact, a non-default group is checked when some match row has
                // both its GROUP_ID and the contact's PB_ID, and a hit also clears defaultIndex.
                // Trace with groups [Default, A, B] and one match on B: Default sets defaultIndex
                // to 0, A finds nothing, and B hits and resets it to -1, so only B ends up
                // checked.
                if (pbItem != null)
                {
                    if (!group.IsDefault)
                    {
                        if (MatchList != null && MatchList.Count > 0)
                        {
                            foreach (GroupMacthItem match in MatchList)
                            {
                                if (match.GROUP_ID == group.RecordID && match.PB_ID == pbItem.RecordID)
                                {
                                    item.Checked = true;
                                    defaultIndex = -1;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            item.Checked = false;
                        }

                    }
                    else
                    {
                        // The default group itself never starts checked here; its position is kept
                        // so the block after the loop can check it.
                        defaultIndex = groupListindex;
                        item.Checked = false;
                    }
                }
                else
                {
                    // For a new contact every iteration sets defaultIndex to 0, so after the loop
                    // the first row, whatever group it is, becomes the checked one. With an empty
                    // group list the loop never runs and defaultIndex stays -1.
                    defaultIndex = 0;
                    item.Checked = false;
                }
                _categoryList.Add(item);
            }
            // Checks the remembered row only when no membership cleared it. With no groups at all,
            // nothing is indexed.
            if (defaultIndex != -1)
            {
                _categoryList[defaultIndex].Checked = true;
            }
            // Selecting the first checked row makes the closed combo show a member group; with
            // none checked, the combo keeps its own selection.
            ui_cbbGroup.ItemsSource = _categoryList;
            for (int i = 0; i < _categoryList.Count(); i++)
            {
                if (_categoryList[i].Checked)
                {
                    ui_cbbGroup.SelectedIndex = i;
                    break;
                }
            }
            // Writes the semicolon-joined names of the checked rows into ui_tbxGroupPresent, so
            // the summary matches the initial checks.
            MakeSelectedGroupListString();

            // A null shortcut list becomes an empty one, so the shortcut handlers can always
            // enumerate and add.
            if (shortcutData != null)
            {
                _shortcutDataList = shortcutData;
            }
            else
            {
                _shortcutDataList = new ShortcutDatas();
            }

            // ItemValue holds the TEL_TYPE code stored on the contact and is not in list order.
            // The list has 29 entries: position 0 is code 1, 3 is code 4, 5 is code 8, 7 is code
            // 13 and 8 is code 10. The Home2 caption appears with codes 6 and 7 and the Office
            // caption with codes 8 and 37, so lookups go by ItemValue, never by caption.
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Mobile, ItemName = Res.PHB_PEP_Mobile, ItemValue = 1, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Mobile, ItemName = Res.PHB_PEP_Mobile + "(" + Res.PHB_PEP_Private + ")", ItemValue = 2, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Mobile, ItemName = Res.PHB_PEP_Mobile + "(" + Res.PHB_BUSINESS + ")", ItemValue = 3, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Home, ItemName = Res.PHB_HOME, ItemValue = 4, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Home, ItemName = Res.PHB_HOME + "2", ItemValue = 6, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Office, ItemName = Res.PHB_PEP_Office, ItemValue = 8, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Office, ItemName = Res.PHB_PEP_Office + "2", ItemValue = 9, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Other, ItemName = Res.PHB_PEP_Etc, ItemValue = 13, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Fax, ItemName = Res.PHB_PEP_Fax, ItemValue = 10, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Fax, ItemName = Res.PHB_PEP_Fax + "(" + Res.PHB_PEP_Private + ")", ItemValue = 11, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Fax, ItemName = Res.PHB_PEP_Fax + "(" + Res.PHB_BUSINESS + ")", ItemValue = 12, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.VideoCall, ItemName = Res.PHB_PEP_CamTel, ItemValue = 14, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.VideoCall, ItemName = Res.PHB_PEP_CamTel + "(" + Res.PHB_PEP_Private + ")", ItemValue = 15, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.VideoCall, ItemName = Res.PHB_PEP_CamTel + "(" + Res.PHB_BUSINESS + ")", ItemValue = 16, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Pager, ItemName = Res.PHB_PEP_Pager, ItemValue = 17, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Poc, ItemName = Res.PHB_PEP_PushToTalk, ItemValue = 18, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Other2, ItemName = Res.PHB_PEP_DTMF, ItemValue = 19, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Other2, ItemName = Res.PHB_PEP_BBS, ItemValue = 20, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Other2, ItemName = Res.PHB_PEP_Modem, ItemValue = 21, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Car, ItemName = Res.PHB_PEP_CarPhone, ItemValue = 22, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Other2, ItemName = Res.PHB_PEP_ISDN, ItemValue = 23, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Other2, ItemName = Res.PHB_PEP_PCS, ItemValue = 24, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Other2, ItemName = Res.PHB_PEP_VoiceMessage, ItemValue = 25, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Radio, ItemName = Res.PHB_PEP_RadioTel, ItemValue = 30, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Internet, ItemName = Res.PHB_PEP_InternetPhone, ItemValue = 31, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Internet, ItemName = Res.PHB_PEP_InternetPhone + "(" + Res.PHB_PEP_Private + ")", ItemValue = 32, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Internet, ItemName = Res.PHB_PEP_InternetPhone + "(" + Res.PHB_BUSINESS + ")", ItemValue = 33, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Home, ItemName = Res.PHB_HOME + "2", ItemValue = 7, IsEnable = true });
            _telTypeList.Add(new pbComboItem() { Icon = IconType.Office, ItemName = Res.PHB_PEP_Office, ItemValue = 37, IsEnable = true });

            // All phone combos bind the same list object, which lets the LostFocus handlers copy
            // SelectedIndex between twins: the same index means the same entry in both.
            ui_cbbTel_a.ItemsSource = _telTypeList;
            ui_cbbTel_b.ItemsSource = _telTypeList;
            ui_cbbTel_c.ItemsSource = _telTypeList;
            ui_cbbTel_d.ItemsSource = _telTypeList;


            // Default types by position: row a is code 1, b is code 4, c is code 8 and d is code
            // 10. SettingUpdateItem replaces these only for slots the contact actually fills.
            ui_cbbTel_a.SelectedIndex = 0;
            ui_cbbTel_b.SelectedIndex = 3;
            ui_cbbTel_c.SelectedIndex = 5;
            ui_cbbTel_d.SelectedIndex = 8;

            ui_cbbAddrArea.SelectedIndex = 0;
            ui_cbbAddrType.SelectedIndex = 0;

            // Email type codes 1 to 3 sit in list order, so a stored code maps to position code
            // minus one.
            _emailTypeList.Add(new pbComboItem() { Icon = IconType.Email, ItemName = Res.PHB_DetailEmailName + "(" + Res.PHB_PEP_Private + ")", ItemValue = 1, IsEnable = true });
            _emailTypeList.Add(new pbComboItem() { Icon = IconType.Internet, ItemName = Res.PHB_DetailEmailName + "(" + Res.PHB_BUSINESS + ")", ItemValue = 2, IsEnable = true });
            _emailTypeList.Add(new pbComboItem() { Icon = IconType.Internet, ItemName = Res.PHB_DetailEmailName + "(" + Res.PHB_PEP_Etc + ")", ItemValue = 3, IsEnable = true });

            ui_cbbEmailtype_a.ItemsSource = _emailTypeList;
            ui_cbbEmailtype_a.SelectedIndex = 0;

            ui_tbxEmail_a.GuideText = Res.PHB_InsertEmailAtList;

            // URL codes 1 and 2, area codes 1 and 2 and address-type codes 1 to 3 likewise sit at
            // position code minus one.
            _urlTypeList.Add(new pbComboItem() { Icon = IconType.Internet, ItemName = Res.PHB_DetailHomepageName + "(" + Res.PHB_PEP_Private + ")", ItemValue = 1, IsEnable = true });
            _urlTypeList.Add(new pbComboItem() { Icon = IconType.Internet, ItemName = Res.PHB_DetailHomepageName + "(" + Res.PHB_BUSINESS + ")", ItemValue = 2, IsEnable = true });

            _addrAreaList.Add(new pbComboItem() { Icon = IconType.None, ItemName = Res.PHB_PEP_Domestic, ItemValue = 1, IsEnable = true });
            _addrAreaList.Add(new pbComboItem() { Icon = IconType.None, ItemName = Res.PHB_PEP_Oversea, ItemValue = 2, IsEnable = true });

            _addrTypeList.Add(new pbComboItem() { Icon = IconType.None, ItemName = Res.PHB_PEP_OwnedHouse, ItemValue = 1, IsEnable = true });
            _addrTypeList.Add(new pbComboItem() { Icon = IconType.None, ItemName = Res.PHB_PEP_Office, ItemValue = 2, IsEnable = true });
            _addrTypeList.Add(new pbComboItem() { Icon = IconType.None, ItemName = Res.PHB_PEP_Etc, ItemValue = 3, IsEnable = true });

            ui_cbbAddrArea.ItemsSource = _addrAreaList;
            ui_cbbAddrType.ItemsSource = _addrTypeList;

            _dateList.Add(new pbComboItem() { Icon = IconType.Cake, ItemName = Res.PHB_BIRTHDAY, ItemValue = 0, IsEnable = true });
            _dateList.Add(new pbComboItem() { Icon = IconType.Wedding, ItemName = Res.PHB_ANNIVERSARY, ItemValue = 1, IsEnable = true });

            ui_cbbBlood.ItemsSource = _bloodType;
            // Selects the last caption in _bloodType as the starting value.
            ui_cbbBlood.SelectedIndex = 4;

            ui_cbbTel_1.ItemsSource = _telTypeList;
            ui_cbbTel_2.ItemsSource = _telTypeList;
            ui_cbbTel_3.ItemsSource = _telTypeList;
            ui_cbbTel_4.ItemsSource = _telTypeList;
            ui_cbbTel_5.ItemsSource = _telTypeList;
            ui_cbbTel_6.ItemsSource = _telTypeList;
            ui_cbbTel_7.ItemsSource = _telTypeList;
            ui_cbbTel_8.ItemsSource = _telTypeList;
            ui_cbbTel_9.ItemsSource = _telTypeList;
            ui_cbbTel_10.ItemsSource = _telTypeList;
            ui_cbbTel_11.ItemsSource = _telTypeList;
            ui_cbbTel_12.ItemsSource = _telTypeList;
            ui_cbbTel_13.ItemsSource = _telTypeList;
            ui_cbbTel_14.ItemsSource = _telTypeList;

            // Detail defaults by position give codes 1, 4, 8, 10, 13, 14, 17, 18, 24, 19, 20, 21,
            // 25 and 30 for rows 1 to 14. Rows 1 to 4 repeat the a–d defaults so the twins start
            // equal.
            ui_cbbTel_1.SelectedIndex = 0;
            ui_cbbTel_2.SelectedIndex = 3;
            ui_cbbTel_3.SelectedIndex = 5;
            ui_cbbTel_4.SelectedIndex = 8;
            ui_cbbTel_5.SelectedIndex = 7;
            ui_cbbTel_6.SelectedIndex = 11;
            ui_cbbTel_7.SelectedIndex = 14;
            ui_cbbTel_8.SelectedIndex = 15;
            ui_cbbTel_9.SelectedIndex = 21;
            ui_cbbTel_10.SelectedIndex = 16;
            ui_cbbTel_11.SelectedIndex = 17;
            ui_cbbTel_12.SelectedIndex = 18;
            ui_cbbTel_13.SelectedIndex = 22;
            ui_cbbTel_14.SelectedIndex = 23;

            ui_cbbAddrArea_1.ItemsSource = _addrAreaList;
            ui_cbbAddrType_1.ItemsSource = _addrTypeList;

            ui_cbbAddrArea_2.ItemsSource = _addrAreaList;
            ui_cbbAddrType_2.ItemsSource = _addrTypeList;

            ui_cbbAddrArea_3.ItemsSource = _addrAreaList;
            ui_cbbAddrType_3.ItemsSource = _addrTypeList;

            // The three detail addresses start at address-type positions 0, 1 and 2, so each row
            // defaults to a different type.
            ui_cbbAddrArea_1.SelectedIndex = 0;
            ui_cbbAddrArea_2.SelectedIndex = 0;
            ui_cbbAddrArea_3.SelectedIndex = 0;

            ui_cbbAddrType_1.SelectedIndex = 0;
            ui_cbbAddrType_2.SelectedIndex = 1;
            ui_cbbAddrType_3.SelectedIndex = 2;

            ui_cbbEmailtype_1.ItemsSource = _emailTypeList;
            ui_cbbEmailtype_2.ItemsSource = _emailTypeList;
            ui_cbbEmailtype_3.ItemsSource = _emailTypeList;

            ui_cbbUrltype_1.ItemsSource = _urlTypeList;
            ui_cbbUrltype_2.ItemsSource = _urlTypeList;

            // Email rows default to the three email types in order, and URL rows to the two URL
            // types.
            ui_cbbEmailtype_1.SelectedIndex = 0;
            ui_cbbEmailtype_2.SelectedIndex = 1;
            ui_cbbEmailtype_3.SelectedIndex = 2;

            ui_cbbUrltype_1.SelectedIndex = 0;
            ui_cbbUrltype_2.SelectedIndex = 1;


            // Hooking before SettingUpdateItem is harmless, because setting Text or SelectedIndex
            // in code does not raise LostFocus; mirroring only runs when the user leaves a field.
            SetLostFocusEvent();

            // For these two languages the first label and box carry the last name. _nameChanged
            // tells load and save to swap, and the detail boxes' guide texts are swapped to match.
            if (PhonebookItem.CurrentLanguage == ProgramLanguage.Korean || PhonebookItem.CurrentLanguage == ProgramLanguage.English)
            {
                ui_tbkName_1.Text = Res.PHB_PEP_LastName;
                ui_tbkName_2.Text = Res.PHB_PEP_FirstName;

                _nameChanged = true;

                ui_tbxFirstName2.GuideText = Res.PHB_PEP_LastName;
                ui_tbxLastName2.GuideText = Res.PHB_PEP_FirstName;
            }


            ui_tbxPostalCode.GuideText = Res.PHB_PEP_Addr_Zip;
            ui_tbxRegion.GuideText = Res.PHB_PEP_Addr_Region;
            ui_tbxLocality.GuideText = Res.PHB_PEP_Addr_Locality;
            ui_tbxStreet.GuideText = Res.PHB_PEP_Addr_Street;
            ui_tbxExt.GuideText = Res.PHB_PEP_Addr_ExtendedAddress;
            ui_tbxPostCode.GuideText = Res.PHB_PEP_Addr_POBox;

            // Closing the group drop-down resets the shown row to the first checked one.
            ui_cbbGroup.DropDownClosed += new EventHandler(ui_cbbGroup_DropDownClosed);

            ui_tbxDateData1.IsSetNowTime = false;
            ui_tbxDateData2.IsSetNowTime = false;

            // Adds guide texts and the two-way country mirror between the basic address and detail
            // address 1.
            InitCountryControl();

            // Runs last, since it needs the combo lists filled, the LostFocus hooks in place and
            // _nameChanged decided.
            SettingUpdateItem();
            
        }

        /// <summary>
        /// Runs whenever the control leaves the tree, including after a successful OK, so
        /// isValidate decides whether Item survives. Popup also tests isValidate before reading
        /// Item.
        /// </summary>
        private void PhonebookEditPopup_LOCAL_Unloaded(object sender, RoutedEventArgs e)
        {
            if (isValidate == false)
            {
                Item = null;
            }
        }

        /// <summary>
        /// Every key other than Delete, the arrow keys included, is marked handled and never
        /// reaches the box. Delete clears ui_tbxDateData1 whichever date box raised the event, so
        /// from the keyboard a date can only be removed whole.
        /// </summary>
        private void ui_tbxDateData_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != Key.Delete || (e.Key == Key.Right) || (e.Key == Key.Left))
            {
                e.Handled = true;
                return;
            }

            ui_tbxDateData1.Text = "";
        }

        /// <summary>
        /// Called once from the constructor. The photo menu, photo state and date buttons are set
        /// up first, so a new contact with a null Item still gets them. Each Item field is then
        /// copied into the basic controls and again into their detail twins, and slots the contact
        /// leaves unused keep the constructor defaults.
        /// </summary>
        private void SettingUpdateItem()
        {
            SetSupportIcon();

            ShowAddPhoto(true);

            setUIBtnDateData();

            if (this.Item == null)
            {
                return;
            }

            // An image photo is shown by loading ThumbNailPath as a URI. A missing path or a load
            // failure resets the photo fields on the clone to none and shows the add-photo state.
            if (this.Item.Photo_Type == PhonebookItem.Photo_Image)
            {
                if (this.Item.ThumbNailPath != null)
                {
                    try
                    {
                        BitmapImage bit = new BitmapImage();
                        bit.BeginInit();
                        bit.UriSource = new Uri(Item.ThumbNailPath);
                        bit.EndInit();
                        ui_imgPhoto.Source = bit;
                        ShowAddPhoto(false);
                    }
                    catch
                    {
                        this.Item.Photo_Type = PhonebookItem.Photo_None;
                        this.Item.ThumbNailPath = null;
                        ShowAddPhoto(true);
                    }
                }
                else
                {
                    this.Item.Photo_Type = PhonebookItem.Photo_None;
                    this.Item.ThumbNailPath = null;
                    ShowAddPhoto(true);
                }
            }
            else if (this.Item.Photo_Type == PhonebookItem.Photo_Icon)
            {
                // An icon photo stores its identifier in Photo, which PhoneIconParser.MakeIconPath
                // turns back into a file path; ui_iconPhoto_MouseLeftButtonUp stores the same kind
                // of value there.
                if (this.Item.Photo != null)
                {
                    try
                    {
                        string iconFilePath = PhoneIconParser.MakeIconPath(this.Item.Photo);

                        BitmapImage bit = new BitmapImage();
                        bit.BeginInit();
                        bit.UriSource = new Uri(iconFilePath);
                        bit.EndInit();
                        ui_imgPhoto.Source = bit;
                        ShowAddPhoto(false);
                    }
                    catch
                    {
                        // The icon stays set on the contact; only its picture can't be shown.
                        ShowAddPhoto(true);
                    }
                }
                else
                {
                    this.Item.Photo_Type = PhonebookItem.Photo_None;
                    this.Item.ThumbNailPath = null;
                    ShowAddPhoto(true);
                }
            }
            else
            {
                ShowAddPhoto(true);
            }

            // Uses the same swap rule ui_btnOK_Click applies when saving; see _nameChanged.
            if (_nameChanged)
            {
                ui_tbxFirstName.Text = this.Item.LastName;
                ui_tbxLastName.Text = this.Item.FirstName;
            }
            else
            {
                ui_tbxFirstName.Text = this.Item.FirstName;
                ui_tbxLastName.Text = this.Item.LastName;
            }

            // The first four phones fill rows a–d. A TelShortCut of -1 means no shortcut and
            // leaves the button title hidden; any other value becomes the title, which the
            // shortcut handler and OK later read back with int.Parse. FindTelTypeIndex returns -1
            // for a code not in the list, which leaves the combo with no selection.
            if (this.Item.GetNumCount() > 0)
            {
                ui_cbbTel_a.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[0].TelType);
                ui_tbxTel_a.Text = this.Item.TelNum[0].TelNum;

                if (this.Item.TelNum[0].TelShortCut != -1)
                {
                    ui_btnShortCut_a.TitleText = this.Item.TelNum[0].TelShortCut.ToString();
                    ui_btnShortCut_a.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 1)
            {
                ui_cbbTel_b.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[1].TelType);
                ui_tbxTel_b.Text = this.Item.TelNum[1].TelNum;

                if (this.Item.TelNum[1].TelShortCut != -1)
                {
                    ui_btnShortCut_b.TitleText = this.Item.TelNum[1].TelShortCut.ToString();
                    ui_btnShortCut_b.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 2)
            {
                ui_cbbTel_c.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[2].TelType);
                ui_tbxTel_c.Text = this.Item.TelNum[2].TelNum;

                if (this.Item.TelNum[2].TelShortCut != -1)
                {
                    ui_btnShortCut_c.TitleText = this.Item.TelNum[2].TelShortCut.ToString();
                    ui_btnShortCut_c.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 3)
            {
                ui_cbbTel_d.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[3].TelType);
                ui_tbxTel_d.Text = this.Item.TelNum[3].TelNum;

                if (this.Item.TelNum[3].TelShortCut != -1)
                {
                    ui_btnShortCut_d.TitleText = this.Item.TelNum[3].TelShortCut.ToString();
                    ui_btnShortCut_d.TitleTextVisible = true;
                }
            }

            if (this.Item.GetEmailCount() > 0)
            {
                // listType 0 selects the email type list.
                ui_cbbEmailtype_a.SelectedIndex = FindNormalTypeIndex((int)this.Item.Email[0].Type, 0);
                ui_tbxEmail_a.Text = this.Item.Email[0].Value;
            }

            if (this.Item.GetAddressCount() > 0)
            {
                // listType 2 selects the address-area list.
                ui_cbbAddrArea.SelectedIndex = FindNormalTypeIndex((int)this.Item.Address[0].DomesticType, 2);
                if (ui_cbbAddrArea.SelectedIndex == -1)
                {
                    //-1 => 디폴트 데이터 => 0번째 인덱스로 설정
                    ui_cbbAddrArea.SelectedIndex = 0;
                }
                // listType 3 falls to the default branch, the address-type list.
                ui_cbbAddrType.SelectedIndex = FindNormalTypeIndex((int)this.Item.Address[0].AddrType, 3);

                ui_tbxPostalCode.Text = this.Item.Address[0].AddrPostalCode;
                ui_tbxRegion.Text = this.Item.Address[0].AddrRegion;
                ui_tbxLocality.Text = this.Item.Address[0].AddrLocality;
                ui_tbxStreet.Text = this.Item.Address[0].AddrStreet;
                ui_tbxExt.Text = this.Item.Address[0].AddrExt;
                ui_tbxPostCode.Text = this.Item.Address[0].AddrPobox;
                ui_tbxCountry.Text = this.Item.Address[0].AddrCountry;
            }

            ui_tbxMemo.Text = this.Item.Memo;

            ui_tbxTitle.Text = this.Item.TitleName;
            ui_tbxSuffixName.Text = this.Item.SuffixName;
            ui_tbxMiddleName.Text = this.Item.MiddleName;
            ui_tbxDisplayName.Text = this.Item.DisplayName;
            ui_tbxNickName.Text = this.Item.NickName;
            ui_tbxReadingName.Text = this.Item.ReadingFirstName;

            if (_nameChanged)
            {
                ui_tbxFirstName2.Text = this.Item.LastName;
                ui_tbxLastName2.Text = this.Item.FirstName;
            }
            else
            {
                ui_tbxFirstName2.Text = this.Item.FirstName;
                ui_tbxLastName2.Text = this.Item.LastName;
            }

            // A date equal to PhonebookItem.DefaultDateTimeSting when printed as yyyy-MM-dd stands
            // for no date and leaves the box empty; a real date is shown as yyyy.MM.dd. Type 1
            // checks the two-state button; the three-state button's caption comes from
            // setUIBtnDateData instead.
            if (this.Item.Birthday != null)
            {
                var temp = this.Item.Birthday;
                if (temp.ToString("yyyy-MM-dd") != 
                    PhonebookItem.DefaultDateTimeSting)
                {
                    ui_tbxDateData2.IsSetNowTime = false;
                    ui_tbxDateData2.Text = this.Item.Birthday.ToString("yyyy.MM.dd");

                    if (this.Item.BirthdayType == 1)
                    {
                        ui_btnDateData2.IsChecked = true;
                    }
                }
            }
            if (this.Item.Anniversary != null)
            {
                var temp = this.Item.Anniversary;
                if (temp.ToString("yyyy-MM-dd") != 
                    PhonebookItem.DefaultDateTimeSting)
                {

                    ui_tbxDateData1.IsSetNowTime = false;
                    ui_tbxDateData1.Text = this.Item.Anniversary.ToString("yyyy.MM.dd");

                    if (this.Item.AnniversaryType == 1)
                    {
                        ui_btnDateData1.IsChecked = true;
                    }
                }
            }
            // The contact's blood index selects the same position in _bloodType.
            ui_cbbBlood.SelectedIndex = this.Item.ConvertBloodToIndex();
            ui_tbxHobby.Text = this.Item.Hobby;

            ui_tbxGovermentID.Text = this.Item.GovermentID;
            ui_tbxCustomerID.Text = this.Item.CustomerID;
            ui_tbxAccount.Text = this.Item.Account;

            ui_tbxSpouseName.Text = this.Item.Spouse;
            ui_tbxChildrenName.Text = this.Item.Children;

            ui_tbxCompanyName.Text = this.Item.CompanyName;
            ui_tbxDepartmentName.Text = this.Item.Department;
            ui_tbxJobTitle.Text = this.Item.JobTitle;
            ui_tbxOfficeLocation.Text = this.Item.OfficeLocation;
            ui_tbxAssistantName.Text = this.Item.AssistantName;
            ui_tbxAssistantTel.Text = this.Item.AsisstantNumber;
            ui_tbxManagerName.Text = this.Item.Manager;

            // Rows 1–14 take TelNum[0..13] in order, so rows 1–4 repeat what rows a–d received.
            // ui_btnOK_Click writes slots up to index 13, so these fourteen rows cover every slot
            // it uses.
            if (this.Item.GetNumCount() > 0)
            {
                ui_cbbTel_1.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[0].TelType);
                ui_tbxTel_1.Text = this.Item.TelNum[0].TelNum;

                if (this.Item.TelNum[0].TelShortCut != -1)
                {
                    ui_btnShortCut_1.TitleText = this.Item.TelNum[0].TelShortCut.ToString();
                    ui_btnShortCut_1.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 1)
            {
                ui_cbbTel_2.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[1].TelType);
                ui_tbxTel_2.Text = this.Item.TelNum[1].TelNum;

                if (this.Item.TelNum[1].TelShortCut != -1)
                {
                    ui_btnShortCut_2.TitleText = this.Item.TelNum[1].TelShortCut.ToString();
                    ui_btnShortCut_2.TitleTextVisible = true;
                }
            }

            if (this.Item.GetNumCount() > 2)
            {
                ui_cbbTel_3.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[2].TelType);
                ui_tbxTel_3.Text = this.Item.TelNum[2].TelNum;

                if (this.Item.TelNum[2].TelShortCut != -1)
                {
                    ui_btnShortCut_3.TitleText = this.Item.TelNum[2].TelShortCut.ToString();
                    ui_btnShortCut_3.TitleTextVisible = true;
                }
            }

            if (this.Item.GetNumCount() > 3)
            {
                ui_cbbTel_4.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[3].TelType);
                ui_tbxTel_4.Text = this.Item.TelNum[3].TelNum;

                if (this.Item.TelNum[3].TelShortCut != -1)
                {
                    ui_btnShortCut_4.TitleText = this.Item.TelNum[3].TelShortCut.ToString();
                    ui_btnShortCut_4.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 4)
            {
                ui_cbbTel_5.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[4].TelType);
                ui_tbxTel_5.Text = this.Item.TelNum[4].TelNum;

                if (this.Item.TelNum[4].TelShortCut != -1)
                {
                    ui_btnShortCut_5.TitleText = this.Item.TelNum[4].TelShortCut.ToString();
                    ui_btnShortCut_5.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 5)
            {
                ui_cbbTel_6.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[5].TelType);
                ui_tbxTel_6.Text = this.Item.TelNum[5].TelNum;

                if (this.Item.TelNum[5].TelShortCut != -1)
                {
                    ui_btnShortCut_6.TitleText = this.Item.TelNum[5].TelShortCut.ToString();
                    ui_btnShortCut_6.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 6)
            {
                ui_cbbTel_7.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[6].TelType);
                ui_tbxTel_7.Text = this.Item.TelNum[6].TelNum;

                if (this.Item.TelNum[6].TelShortCut != -1)
                {
                    ui_btnShortCut_7.TitleText = this.Item.TelNum[6].TelShortCut.ToString();
                    ui_btnShortCut_7.TitleTextVisible = true;
                }
            }

            if (this.Item.GetNumCount() > 7)
            {
                ui_cbbTel_8.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[7].TelType);
                ui_tbxTel_8.Text = this.Item.TelNum[7].TelNum;

                if (this.Item.TelNum[7].TelShortCut != -1)
                {
                    ui_btnShortCut_8.TitleText = this.Item.TelNum[7].TelShortCut.ToString();
                    ui_btnShortCut_8.TitleTextVisible = true;
                }
            }

            if (this.Item.GetNumCount() > 8)
            {
                ui_cbbTel_9.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[8].TelType);
                ui_tbxTel_9.Text = this.Item.TelNum[8].TelNum;

                if (this.Item.TelNum[8].TelShortCut != -1)
                {
                    ui_btnShortCut_9.TitleText = this.Item.TelNum[8].TelShortCut.ToString();
                    ui_btnShortCut_9.TitleTextVisible = true;
                }
            }

            if (this.Item.GetNumCount() > 9)
            {
                ui_cbbTel_10.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[9].TelType);
                ui_tbxTel_10.Text = this.Item.TelNum[9].TelNum;

                if (this.Item.TelNum[9].TelShortCut != -1)
                {
                    ui_btnShortCut_10.TitleText = this.Item.TelNum[9].TelShortCut.ToString();
                    ui_btnShortCut_10.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 10)
            {
                ui_cbbTel_11.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[10].TelType);
                ui_tbxTel_11.Text = this.Item.TelNum[10].TelNum;

                if (this.Item.TelNum[10].TelShortCut != -1)
                {
                    ui_btnShortCut_11.TitleText = this.Item.TelNum[10].TelShortCut.ToString();
                    ui_btnShortCut_11.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 11)
            {
                ui_cbbTel_12.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[11].TelType);
                ui_tbxTel_12.Text = this.Item.TelNum[11].TelNum;

                if (this.Item.TelNum[11].TelShortCut != -1)
                {
                    ui_btnShortCut_12.TitleText = this.Item.TelNum[11].TelShortCut.ToString();
                    ui_btnShortCut_12.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 12)
            {
                ui_cbbTel_13.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[12].TelType);
                ui_tbxTel_13.Text = this.Item.TelNum[12].TelNum;

                if (this.Item.TelNum[12].TelShortCut != -1)
                {
                    ui_btnShortCut_13.TitleText = this.Item.TelNum[12].TelShortCut.ToString();
                    ui_btnShortCut_13.TitleTextVisible = true;
                }
            }
            if (this.Item.GetNumCount() > 13)
            {
                ui_cbbTel_14.SelectedIndex = FindTelTypeIndex(this.Item.TelNum[13].TelType);
                ui_tbxTel_14.Text = this.Item.TelNum[13].TelNum;

                if (this.Item.TelNum[13].TelShortCut != -1)
                {
                    ui_btnShortCut_14.TitleText = this.Item.TelNum[13].TelShortCut.ToString();
                    ui_btnShortCut_14.TitleTextVisible = true;
                }
            }

            // Address 0 already filled the basic address above, so address row 1 and the basic
            // fields start equal; area and type use listType 2 and 3 as before.
            if (this.Item.GetAddressCount() > 0)
            {
                ui_cbbAddrArea_1.SelectedIndex = FindNormalTypeIndex((int)this.Item.Address[0].DomesticType, 2);
                ui_cbbAddrType_1.SelectedIndex = FindNormalTypeIndex((int)this.Item.Address[0].AddrType, 3);

                ui_tbxPostalCode_1.Text = this.Item.Address[0].AddrPostalCode;
                ui_tbxRegion_1.Text = this.Item.Address[0].AddrRegion;
                ui_tbxLocality_1.Text = this.Item.Address[0].AddrLocality;
                ui_tbxStreet_1.Text = this.Item.Address[0].AddrStreet;
                ui_tbxExt_1.Text = this.Item.Address[0].AddrExt;
                ui_tbxPostCode_1.Text = this.Item.Address[0].AddrPobox;
                ui_tbxCountry1.Text = this.Item.Address[0].AddrCountry;
            }

            if (this.Item.GetAddressCount() > 1)
            {
                ui_cbbAddrArea_2.SelectedIndex = FindNormalTypeIndex((int)this.Item.Address[1].DomesticType, 2);
                ui_cbbAddrType_2.SelectedIndex = FindNormalTypeIndex((int)this.Item.Address[1].AddrType, 3);

                ui_tbxPostalCode_2.Text = this.Item.Address[1].AddrPostalCode;
                ui_tbxRegion_2.Text = this.Item.Address[1].AddrRegion;
                ui_tbxLocality_2.Text = this.Item.Address[1].AddrLocality;
                ui_tbxStreet_2.Text = this.Item.Address[1].AddrStreet;
                ui_tbxExt_2.Text = this.Item.Address[1].AddrExt;
                ui_tbxPostCode_2.Text = this.Item.Address[1].AddrPobox;
                ui_tbxCountry2.Text = this.Item.Address[1].AddrCountry;
            }

            if (this.Item.GetAddressCount() > 2)
            {
                ui_cbbAddrArea_3.SelectedIndex = FindNormalTypeIndex((int)this.Item.Address[2].DomesticType, 2);
                ui_cbbAddrType_3.SelectedIndex = FindNormalTypeIndex((int)this.Item.Address[2].AddrType, 3);

                ui_tbxPostalCode_3.Text = this.Item.Address[2].AddrPostalCode;
                ui_tbxRegion_3.Text = this.Item.Address[2].AddrRegion;
                ui_tbxLocality_3.Text = this.Item.Address[2].AddrLocality;
                ui_tbxStreet_3.Text = this.Item.Address[2].AddrStreet;
                ui_tbxExt_3.Text = this.Item.Address[2].AddrExt;
                ui_tbxPostCode_3.Text = this.Item.Address[2].AddrPobox;
                ui_tbxCountry3.Text = this.Item.Address[2].AddrCountry;
            }

            // Email rows 1–3 take Email[0..2]; row 1 repeats the basic email.
            if (this.Item.GetEmailCount() > 0)
            {
                ui_cbbEmailtype_1.SelectedIndex = FindNormalTypeIndex((int)this.Item.Email[0].Type, 0);
                ui_tbxEmail_1.Text = this.Item.Email[0].Value;
            }

            if (this.Item.GetEmailCount() > 1)
            {
                ui_cbbEmailtype_2.SelectedIndex = FindNormalTypeIndex((int)this.Item.Email[1].Type, 0);
                ui_tbxEmail_2.Text = this.Item.Email[1].Value;
                ui_tbxEmail_2.GuideText = Res.PHB_InsertEmailAtList;
            }

            if (this.Item.GetEmailCount() > 2)
            {
                ui_cbbEmailtype_3.SelectedIndex = FindNormalTypeIndex((int)this.Item.Email[2].Type, 0);
                ui_tbxEmail_3.Text = this.Item.Email[2].Value;
            }

            // listType 1 selects the URL list.
            if (this.Item.GetUrlCount() > 0)
            {
                ui_cbbUrltype_1.SelectedIndex = FindNormalTypeIndex((int)this.Item.Url[0].Type, 1);
                ui_tbxUrl_1.Text = this.Item.Url[0].Value;
            }
            if (this.Item.GetUrlCount() > 1)
            {
                ui_cbbUrltype_2.SelectedIndex = FindNormalTypeIndex((int)this.Item.Url[1].Type, 1);
                ui_tbxUrl_2.Text = this.Item.Url[1].Value;
            }

            // Read without a count test, so the contact's Messenger collection must hold at least
            // three entries; OK writes the same three.
            ui_tbxInstantMsg_1.Text = this.Item.Messenger[0].Value;
            ui_tbxInstantMsg_2.Text = this.Item.Messenger[1].Value;
            ui_tbxInstantMsg_3.Text = this.Item.Messenger[2].Value;
        }

        /// <summary>
        /// Linear search for the list position whose ItemValue equals the code. For code 10 it
        /// returns 8 and for code 7 it returns 27, and it returns -1 when no entry has that code.
        /// </summary>
        private int FindTelTypeIndex(TelNumbers.TEL_TYPE type)
        {
            for (int i = 0; i < _telTypeList.Count; i++)
            {
               if(_telTypeList[i].ItemValue ==(int)type)
               {
                   return i;
               }
            }

            return -1;
        }

        /// <summary>
        /// Same search over the list picked by listType. Unlike FindTelTypeIndex, it returns
        /// position 0 when nothing matches, so an unknown stored code shows as the list's first
        /// type. Example: address type 3 with listType 3 returns 2.
        /// </summary>
        private int FindNormalTypeIndex(int type, int listType)
        {
            pbComboItems targetList = new pbComboItems();

            switch (listType)
            {
                case 0:
                    targetList = _emailTypeList;
                    break;
                case 1:
                    targetList = _urlTypeList;
                    break;
                case 2:
                    targetList = _addrAreaList;
                    break;
                default:
                    targetList = _addrTypeList;
                    break;
            }

            for (int i = 0; i < targetList.Count() ; i++)
            {
                if (targetList[i].ItemValue == type)
                {
                    return i;
                }
            }

            return 0;
        }


        /// <summary>
        /// Opens the group editor; a null result means the user cancelled. A created group gets a
        /// record ID from _groupList, is remembered in NewGroupList for the caller, is appended to
        /// _categoryList and is selected in the combo. The new row starts unchecked, so the contact
        /// only joins the group once its check box is ticked.
        /// </summary>
        public void ui_btnSetGroup_Click(object sender, RoutedEventArgs e)
        {
            PhoneBookGroupItem newItem = PhonebookEditGroupPopup.Show(PhoneBookWidget.GetMainView(), _groupList, null, 0, "65001");
            PhoneBookGroupItem selectNewItem = new PhoneBookGroupItem();

            if (newItem == null)
            {
                return;
            }
            else
            {
                newItem.RecordID = _groupList.AllocateNewRecordID();
                selectNewItem = newItem;

                if (NewGroupList == null)
                {
                    NewGroupList = new PhoneBookGroupItems();
                }

                NewGroupList.Add(selectNewItem);

                CategoryListItem item = new CategoryListItem();

                item.GroupName = newItem.GroupName;
                item.RecordID = newItem.RecordID;

                _categoryList.Add(item);

                for (int i = 0; i < _categoryList.Count; i++)
                {
                    if (_categoryList[i].RecordID == selectNewItem.RecordID)
                    {
                        ui_cbbGroup.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the clicked check box to its row by walking up the visual tree to the enclosing
        /// ListBoxItem and reading its DataContext; any other source ends the handler quietly.
        /// </summary>
        private void ui_chhCategory_Unchecked(object sender, RoutedEventArgs e)
        {
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            while ((dep != null) && !(dep is ListBoxItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            ListBoxItem item = (ListBoxItem)dep;

            if (item == null)
            {
                return;
            }

            CategoryListItem currentItem = item.DataContext as CategoryListItem;

            if (currentItem == null)
            {
                return;
            }

            // Position of the default group row, found in the loop below. If no row carries the
            // default name it stays 0, and the first row is used.
            int Default = 0;

            // Rows are matched by GroupName, so every non-default row sharing the clicked row's
            // name is unchecked. For each, the first match row with its RecordID is removed from
            // MatchList, and the break ends enumeration right after Remove.
            for (int i = 0; i < _categoryList.Count(); i++)
            {
                if (_categoryList[i].GroupName != PhoneBookGroupItem.DefaultGroupName)
                {
                    if (_categoryList[i].GroupName == currentItem.GroupName)
                    {
                        _categoryList[i].Checked = false;

                        if (MatchList != null && MatchList.Count > 0)
                        {
                            foreach (GroupMacthItem matchItem in MatchList)
                            {
                                if (matchItem.GROUP_ID == _categoryList[i].RecordID)
                                {
                                    MatchList.Remove(matchItem);
                                    break;
                                }
                            }
                        }

                    }
                }
                else
                {
                    Default = i;
                }
            }

            // 아무 그룹도 체크 되지 않은 경우 기본그룹으로 체크가 바뀐다.

            if (MatchList == null || MatchList.Count == 0)
            {
                // This scan runs only when MatchList is empty, so a remaining match row skips it.
                // Items.Refresh redraws the rows so a restored default check becomes visible.
                bool _noneItemCheck = false;

                for (int i = 0; i < _categoryList.Count(); i++)
                {
                    if (_categoryList[i].Checked == true)
                        _noneItemCheck = true;
                }

                if (!_noneItemCheck)
                {
                    _categoryList[Default].Checked = true;
                }

                ui_cbbGroup.Items.Refresh();
            }

            MakeSelectedGroupListString();
        }

        /// <summary>
        /// Rebuilds MatchList from scratch on every check. Ticking the default row unticks all
        /// others and leaves MatchList empty. Ticking any other row unticks the default and adds
        /// one GROUP_ID-only match per ticked non-default row; for example, with A already ticked,
        /// ticking B leaves rows for A and B.
        /// </summary>
        private void ui_chhCategory_Checked(object sender, RoutedEventArgs e)
        {
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            while ((dep != null) && !(dep is ListBoxItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            ListBoxItem item = (ListBoxItem)dep;

            if (item == null)
            {
                return;
            }

            CategoryListItem currentItem = item.DataContext as CategoryListItem;

            if (currentItem == null)
            {
                return;
            }

            if (MatchList == null)
            {
                MatchList = new GroupMatchItems();
            }
            else
            {
                MatchList.Clear();
            }

            if (currentItem.GroupName == PhoneBookGroupItem.DefaultGroupName)
            {
                foreach (CategoryListItem categoryItem in _categoryList)
                {
                    if (categoryItem.GroupName != PhoneBookGroupItem.DefaultGroupName)
                    {
                        categoryItem.Checked = false;
                    }
                }
            }
            else
            {
                foreach (CategoryListItem categoryItem in _categoryList)
                {
                    if (categoryItem.GroupName == PhoneBookGroupItem.DefaultGroupName)
                    {
                        categoryItem.Checked = false;
                        break;
                    }
                }

                foreach (CategoryListItem categoryItem in _categoryList)
                {
                    if (categoryItem.GroupName != PhoneBookGroupItem.DefaultGroupName)
                    {
                        if (categoryItem.Checked)
                        {
                            GroupMacthItem macthItem = new GroupMacthItem();
                            macthItem.GROUP_ID = categoryItem.RecordID;

                            MatchList.Add(macthItem);
                        }
                    }
                }
            }

            MakeSelectedGroupListString();
        }

        /// <summary>
        /// The closed combo shows a single row, so after the drop-down closes it is pointed at the
        /// first checked row, or at row 0 when none is checked.
        /// </summary>
        void ui_cbbGroup_DropDownClosed(object sender, EventArgs e)
        {
            for (int i = 0; i < _categoryList.Count; i++)
            {
                if (_categoryList[i].Checked)
                {
                    ui_cbbGroup.SelectedIndex = i;
                    return;
                }
            }
            ui_cbbGroup.SelectedIndex = 0;

        }

        /// <summary>
        /// Clears the selection of an inner ListBox whose SelectionChanged bubbles up, so clicking
        /// a row only toggles its check box. Events raised by the combo itself are not ListBox
        /// sources and are left alone.
        /// </summary>
        private void ui_cbbGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox b = e.OriginalSource as ListBox;
            if (b != null)
            {
                b.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Example: rows A, B and C with A and C checked give "A; C"; no checked rows give an empty
        /// string.
        /// </summary>
        private void MakeSelectedGroupListString()
        {
            string strbuffer = "";
            for (int i = 0; i < _categoryList.Count; i++)
            {
                if (_categoryList[i].Checked)
                {
                    if (strbuffer.Length != 0)
                        strbuffer += "; ";
                    strbuffer += _categoryList[i].GroupName;
                }



            }
            ui_tbxGroupPresent.Text = strbuffer;
        }

        #region init

        /// <summary>
        /// Only the basic country box and detail row 1 mirror each other on LostFocus; rows 2 and 3
        /// get guide text only.
        /// </summary>
        private void InitCountryControl()
        {
            ui_tbxCountry.GuideText = Res.PHB_PEP_Addr_Country;
            ui_tbxCountry.LostFocus += new RoutedEventHandler(ui_tbxCountry_LostFocus);


            ui_tbxCountry1.GuideText = Res.PHB_PEP_Addr_Country;
            ui_tbxCountry1.LostFocus += new RoutedEventHandler(ui_tbxCountry1_LostFocus);


            ui_tbxCountry2.GuideText = Res.PHB_PEP_Addr_Country;
            ui_tbxCountry3.GuideText = Res.PHB_PEP_Addr_Country;

        }

        void ui_tbxCountry1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxCountry.Text = ui_tbxCountry1.Text;
        }

        void ui_tbxCountry_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxCountry1.Text = ui_tbxCountry.Text;
        }

        /// <summary>
        /// Walks every culture, builds a RegionInfo from its two-letter ISO language name and adds
        /// the region's English name when _countryList does not already hold it. Names RegionInfo
        /// rejects throw and are skipped by the empty catch.
        /// </summary>
        private void MakeCountryList()
        {
            bool findcountry = false;
            var cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);

            foreach (CultureInfo ci in cultures)
            {
                findcountry = false;
                try
                {
                    RegionInfo ri = new RegionInfo(ci.TwoLetterISOLanguageName);
                    foreach (pbCountryItem ii in _countryList)
                    {
                        if (ii.countryName == ri.EnglishName)
                        {
                            findcountry = true;
                            break;
                        }
                    }

                    if (findcountry == false)
                    {
                        pbCountryItem item = new pbCountryItem();
                        item.countryName = ri.EnglishName;
                        _countryList.Add(item);
                    }
                }
                catch
                {
                }
            }
        }

        #endregion

        // 단축번호 설정용 팝업을 생성하였기 때문에 팝업을 오픈하는 함수를 생성한다.

        #region shortcut

        /// <summary>
        /// 단축번호를 보여주는 버튼을 누를 경우
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetShotcut_Click(object sender, RoutedEventArgs e)
        {
            // Finds the phone slot from the button's Name: a–d and 1–4 map to slots 0–3 and 5–14
            // to slots 4–13, so a basic button and its detail twin edit the same slot. Any other
            // name returns. The current shortcut is parsed from the title, or is -1 when the title
            // is null; a title left at "-1" after a removal also parses to -1.
            btnImageTextChangeStyle btn = sender as btnImageTextChangeStyle;

            // TelNum[telindx] is read below, so a new contact gets an Item here.
            if (Item == null)
            {
                Item = new PhonebookItem();
            }

            // 단축번호는 0부터 999까지 1000개의 숫자로 구성.
            int telindx;
            string telstrTemp = "";
            int shortcutNumber = -1;

            if (btn.Name == "ui_btnShortCut_a")
            {
                telindx = 0;
                telstrTemp = ui_tbxTel_a.Text;
                if (ui_btnShortCut_a.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_a.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_b")
            {
                telindx = 1;
                telstrTemp = ui_tbxTel_b.Text;
                if (ui_btnShortCut_b.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_b.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_c")
            {
                telindx = 2;
                telstrTemp = ui_tbxTel_c.Text;
                if (ui_btnShortCut_c.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_c.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_d")
            {
                telindx = 3;
                telstrTemp = ui_tbxTel_d.Text;
                if (ui_btnShortCut_d.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_d.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_1")
            {
                telindx = 0;
                telstrTemp = ui_tbxTel_1.Text;
                if (ui_btnShortCut_1.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_1.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_2")
            {
                telindx = 1;
                telstrTemp = ui_tbxTel_2.Text;
                if (ui_btnShortCut_2.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_2.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_3")
            {
                telindx = 2;
                telstrTemp = ui_tbxTel_3.Text;
                if (ui_btnShortCut_3.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_3.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_4")
            {
                telindx = 3;
                telstrTemp = ui_tbxTel_4.Text;
                if (ui_btnShortCut_4.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_4.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_5")
            {
                telindx = 4;
                telstrTemp = ui_tbxTel_5.Text;
                if (ui_btnShortCut_5.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_5.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_6")
            {
                telindx = 5;
                telstrTemp = ui_tbxTel_6.Text;
                if (ui_btnShortCut_6.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_6.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_7")
            {
                telindx = 6;
                telstrTemp = ui_tbxTel_7.Text;
                if (ui_btnShortCut_7.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_7.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_8")
            {
                telindx = 7;
                telstrTemp = ui_tbxTel_8.Text;
                if (ui_btnShortCut_8.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_8.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_9")
            {
                telindx = 8;
                telstrTemp = ui_tbxTel_9.Text;
                if (ui_btnShortCut_9.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_9.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_10")
            {
                telindx = 9;
                telstrTemp = ui_tbxTel_10.Text;
                if (ui_btnShortCut_10.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_10.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_11")
            {
                telindx = 10;
                telstrTemp = ui_tbxTel_11.Text;
                if (ui_btnShortCut_11.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_11.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_12")
            {
                telindx = 11;
                telstrTemp = ui_tbxTel_12.Text;
                if (ui_btnShortCut_12.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_12.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_13")
            {
                telindx = 12;
                telstrTemp = ui_tbxTel_13.Text;
                if (ui_btnShortCut_13.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_13.TitleText);
                }
            }
            else if (btn.Name == "ui_btnShortCut_14")
            {
                telindx = 13;
                telstrTemp = ui_tbxTel_14.Text;
                if (ui_btnShortCut_14.TitleText != null)
                {
                    shortcutNumber = int.Parse(ui_btnShortCut_14.TitleText);
                }
            }
            else
            {
                return;
            }
            

            // A row with no number typed gets no shortcut pad.
            if (telstrTemp == null || telstrTemp.Length == 0)
            {
                return;
            }


            // The pad receives the number stored in Item for this slot, the whole shortcut list
            // and the slot's stored shortcut.
            ChooseShortcut2 ch2 = new ChooseShortcut2(Item.TelNum[telindx].TelNum);

            ch2.Maximum = _shortcutLimit;
            ch2.RenderPad(_shortcutDataList, Item.TelNum[telindx].TelShortCut);


            var po = new MessageBoxFrame(ch2, Res.PHB_Set_Shortcut_No);

            // Gives the pad a reference to the frame that hosts it.
            ch2.SubFrameInstance = po;

            // The lines after this read ch2.SelectedNumber, so they rely on PopupSubFrame
            // returning only after the frame closes.
            WidgetEventAgent.PopupSubFrame(this, po, true);

            #region NO_SAVE(1), then NEW_SET(2), then OLD_SELECT(3), then OLD_DELETE(4)
            // 단축번호를 팝업으로 설정화면을 만들었기 때문에, 팝업에서 설정 후 확인 버튼 클릭시 체크되어져있는 단축번호 가져온다. 

            // 만약 최초 단축번호 저장하려다가 저장안하고 취소나 아니면 백(임시저장없이 다이렉트로 복귀) 를 할 경우 그냥 무시.
            if (shortcutNumber == -1 && ch2.SelectedNumber != -1)
            {
                // 이전 단축번호가 -1이므로 최초 설정이다.
                // ShortcutData 의 이전 단축번호가 들어있는 곳에 번호 업데이트.

                ShortcutData shortcutnew = new ShortcutData();
                // A new entry starts with Shortcut -1, so UpdateShorcutData(-1, chosen) can find
                // it by that old value, set the chosen number and copy it onto the Item phone with
                // the same text. When old and chosen are both -1, no branch matches and nothing
                // changes.
                shortcutnew.TelNumber = telstrTemp;
                shortcutnew.Shortcut = -1;
                _shortcutDataList.Add(shortcutnew);
                UpdateShorcutData(shortcutNumber, ch2.SelectedNumber);
                UpdateShortcutUI(btn, true, ch2.SelectedNumber.ToString(), telindx);
                return;
            }
            else if (shortcutNumber != -1 && ch2.SelectedNumber != -1)
            {
                // 단축 번호가 있던 상황에서 번호를 변경할 경우 (내부 리스트 삭제하고 다시 추가가 아닌 기존것 업데이트.)
                UpdateShorcutData(shortcutNumber, ch2.SelectedNumber);
                // Changing an existing shortcut renumbers its entry in place, and the Item phone
                // with that text takes the new number. Example: old 5 and chosen 7 turn the entry
                // holding 5 into 7.
                UpdateShortcutUI(btn, true, ch2.SelectedNumber.ToString(), telindx);
                return;
            }
            else if (shortcutNumber != -1 && ch2.SelectedNumber == -1)
            {
                // 단축 번호를 주다가 사용자가 선택하지 않을 경우 현재  데이터만 업데이트가 아닌 리스트 삭제.
                DeleteShorcutData(shortcutNumber);
                // Clearing removes the entry. SelectedNumber is -1 here, so the button title
                // becomes "-1" and is hidden, and OK later parses it into TelShortCut -1.
                UpdateShortcutUI(btn, false, ch2.SelectedNumber.ToString(), telindx);
                return;
            }
            #endregion
        }

        /// <summary>
        /// Slots 0–3 exist in both control sets, so both buttons are updated to keep the twins
        /// equal. Slots 4–13 have only the detail button, the one that was clicked. Example:
        /// telindx 2 updates ui_btnShortCut_c and ui_btnShortCut_3.
        /// </summary>
        private void UpdateShortcutUI(btnImageTextChangeStyle targetBtn, bool _titleTextVisible, string _selectedNumber, int telindx)
        {
            if (telindx <= 3)
            {
                if (0 == telindx)
                {
                    ui_btnShortCut_a.TitleTextVisible = _titleTextVisible;
                    ui_btnShortCut_a.TitleText = _selectedNumber;

                    ui_btnShortCut_1.TitleTextVisible = _titleTextVisible;
                    ui_btnShortCut_1.TitleText = _selectedNumber;
                }
                else if (1 == telindx)
                {
                    ui_btnShortCut_b.TitleTextVisible = _titleTextVisible;
                    ui_btnShortCut_b.TitleText = _selectedNumber;

                    ui_btnShortCut_2.TitleTextVisible = _titleTextVisible;
                    ui_btnShortCut_2.TitleText = _selectedNumber;
                }
                else if (2 == telindx)
                {
                    ui_btnShortCut_c.TitleTextVisible = _titleTextVisible;
                    ui_btnShortCut_c.TitleText = _selectedNumber;

                    ui_btnShortCut_3.TitleTextVisible = _titleTextVisible;
                    ui_btnShortCut_3.TitleText = _selectedNumber;
                }
                else if (3 == telindx)
                {
                    ui_btnShortCut_d.TitleTextVisible = _titleTextVisible;
                    ui_btnShortCut_d.TitleText = _selectedNumber;

                    ui_btnShortCut_4.TitleTextVisible = _titleTextVisible;
                    ui_btnShortCut_4.TitleText = _selectedNumber;
                }
            }
            else
            {
                targetBtn.TitleTextVisible = _titleTextVisible;
                targetBtn.TitleText = _selectedNumber;
            }
            
        }

        /// <summary>
        /// 샵트컷 데이터 업데이트
        /// </summary>
        /// <param name="oldshortcutValue">팝업을 띄우기 전 데이터</param>
        /// <param name="newshortcutValue">팝업에서 번호를 변경한 후 선택해준 샵트컷 번호 
        /// 자동으로 업데이틀 해주기때문에 따로 데이터 업데이트를 해 줄 필요 없음</param>
        private void UpdateShorcutData(int oldshortcutValue, int newshortcutValue)
        {
            // Works in two passes. First, the first entry whose Shortcut equals the old value
            // takes the new one and yields its phone text. Then the first Item phone with exactly
            // that text takes the new shortcut. When no entry matches, telString keeps its
            // starting text, and only a phone stored with that same text would change.
            string telString = "false";
            foreach (ShortcutData item in _shortcutDataList)
            {
                if (item.Shortcut == oldshortcutValue)
                {
                    item.Shortcut = newshortcutValue;

                    telString = item.TelNumber;
                    break;
                }
            }

            foreach (var telnumb in Item.TelNum)
            {
                if (telnumb.TelNum.Equals(telString))
                {
                    telnumb.TelShortCut = newshortcutValue;
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// -1 stands for no shortcut and removes nothing. Only the first entry with the value is
        /// removed, and the break ends enumeration right after the removal. Item's TelShortCut is
        /// not touched here; OK later copies the button title into it.
        /// </summary>
        private void DeleteShorcutData(int shorcut)
        {
            if (shorcut == -1)
            {
                return;
            }
            foreach (ShortcutData item in _shortcutDataList)
            {
                if (item.Shortcut == shorcut)
                {
                    _shortcutDataList.Remove(item);
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// The three-state button cycles Solar → Lunar → Leaf → Solar. Lunar moves to Leaf only
        /// when ValidateDateTypeChange accepts the date; otherwise it goes back to Solar. dateType uses
        /// the same 0/1/2 codes as AnniversaryType and BirthdayType. With no Item, only the caption
        /// changes, and OK reads the caption instead.
        /// </summary>
        private void ui_btnDateData_Click(object sender, RoutedEventArgs e)
        {
            // sender must be a Button. ui_btnDateData1_Korea edits the anniversary from
            // ui_tbxDateData1, and any other sender edits the birthday from ui_tbxDateData2.
            Button targetBtn = sender as Button;

            string date = "";
            bool isBirth = false;
            int dateType = -1;

            if (targetBtn.Name == "ui_btnDateData1_Korea")
            {
                isBirth = false;
                date = ui_tbxDateData1.Text;
            }
            else
            {
                isBirth = true;
                date = ui_tbxDateData2.Text;
            }

                // The caption text is the state, compared against the resource strings; OK reads
                // it back the same way.
                if ((string)targetBtn.Content == Res.PHB_CSV_Solar)
                {
                    if (Item!= null)
                    {
                        dateType = 1;
                    }
                    targetBtn.Content = Res.PHB_CSV_Lunar;
                }
                else if ((string)targetBtn.Content == Res.PHB_CSV_Lunar)
                {
                    // The check reads the box text as it stands at the click. When it refuses, the
                    // cycle skips Leaf and returns to Solar.
                    if (PhonebookItem.ValidateDateTypeChange(date))
                    {
                        if (Item != null)
                        {
                            dateType = 2;
                        }

                        targetBtn.Content = Res.PHB_CSV_Leaf;
                    }
                    else
                    {
                        if (Item != null)
                        {
                            dateType = 0;
                        }

                        targetBtn.Content = Res.PHB_CSV_Solar;
                    }
                }
                else
                {
                    if (Item != null)
                    {
                        dateType = 0;
                    }
                    targetBtn.Content = Res.PHB_CSV_Solar;
                }
            
            // -1 means there is no Item yet, so the caption alone records the type until OK
            // converts it.
            if (dateType != -1)
            {
                if (isBirth == false)
                {
                    Item.AnniversaryType = dateType;
                }
                else
                {
                    Item.BirthdayType = dateType;
                }
            }
        }

        /// <summary>
        /// Shows one pair of date buttons and hides the other. In three-state mode the captions
        /// follow AnniversaryType and BirthdayType values 0, 1 and 2; any other stored value leaves
        /// the button's existing caption, and with no Item both start at Solar.
        /// </summary>
        private void setUIBtnDateData()
        {
            if (_supportCalendarLeaf)
            {
                ui_btnDateData1.Visibility = System.Windows.Visibility.Collapsed;
                ui_btnDateData2.Visibility = System.Windows.Visibility.Collapsed;

                ui_btnDateData1_Korea.Visibility = System.Windows.Visibility.Visible;
                ui_btnDateData2_Korea.Visibility = System.Windows.Visibility.Visible;

                if (Item == null)
                {
                    ui_btnDateData1_Korea.Content = Res.PHB_CSV_Solar;
                    ui_btnDateData2_Korea.Content = Res.PHB_CSV_Solar;
                }
                else
                {
                    if (Item.AnniversaryType == 0)
                    {
                        ui_btnDateData1_Korea.Content = Res.PHB_CSV_Solar;
                    }
                    else if (Item.AnniversaryType == 1)
                    {
                        ui_btnDateData1_Korea.Content = Res.PHB_CSV_Lunar;
                    }
                    else if (Item.AnniversaryType == 2)
                    {
                        ui_btnDateData1_Korea.Content = Res.PHB_CSV_Leaf;
                    }

                    if (Item.BirthdayType == 0)
                    {
                        ui_btnDateData2_Korea.Content = Res.PHB_CSV_Solar;
                    }
                    else if (Item.BirthdayType == 1)
                    {
                        ui_btnDateData2_Korea.Content = Res.PHB_CSV_Lunar;
                    }
                    else if (Item.BirthdayType == 2)
                    {
                        ui_btnDateData2_Korea.Content = Res.PHB_CSV_Leaf;
                    }
                }
            }
            else
            {
                ui_btnDateData1.Visibility = System.Windows.Visibility.Visible;
                ui_btnDateData2.Visibility = System.Windows.Visibility.Visible;

                ui_btnDateData1_Korea.Visibility = System.Windows.Visibility.Collapsed;
                ui_btnDateData2_Korea.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        /// <summary>
        /// isValidate is set only after every check passes. A failed check returns with the dialog
        /// still open and isValidate false, so Popup hands back nothing unless OK later succeeds.
        /// </summary>
        public void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // OK on a new contact creates its Item here. Checks run in order (names, first phone,
            // each email, Leaf dates), and each failure returns after earlier fields were already
            // written into Item. A later successful OK rewrites them, while cancel or unload
            // discards Item.
            if (Item == null)
            {
                Item = new PhonebookItem();
            }

            // Reused for each combo's selected entry; a combo with no selection falls back to a
            // fixed type instead.
            pbComboItem tempItem = new pbComboItem();

            // Next free phone slot. Each row is written at this slot, which advances only when the
            // row's text is non-empty, so blank rows are overwritten by the next row. Example:
            // a="1", b="", c="3" puts a in slot 0 and moves to 1; b writes an empty slot 1 and
            // stays at 1; c overwrites slot 1 and moves to 2.
            int emptyIndex = 0;
            // 성 이름의 Text는 Save할 때 swap 해 줌

            if (_nameChanged)
            {
                Item.FirstName = ui_tbxLastName.Text;
                Item.LastName = ui_tbxFirstName.Text;
            }
            else
            {
                Item.FirstName = ui_tbxFirstName.Text;
                Item.LastName = ui_tbxLastName.Text;
            }
            
            // 이름이 모두 비어 있으면 팝업 메세지 출력 후 이름 입력 창으로 Focus 이동

            SetUIFocus setUIFocus = new SetUIFocus(SetUIFocusFunction);

            // trim from the name
            ui_tbxFirstName.Text = ui_tbxFirstName.Text.Trim();
            // Both name boxes are trimmed before the emptiness test, so names made only of spaces
            // count as empty.
            ui_tbxLastName.Text = ui_tbxLastName.Text.Trim();

            if(ui_tbxFirstName.Text.Length == 0 && ui_tbxLastName.Text.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this,TypedMessagePanel.MessageType.Confirm,Res.PHB_AlertName,"",MessageBoxOption.None);
                // The focus move is queued at ApplicationIdle so it runs after the message box
                // handling; code 0 picks the empty name box.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, setUIFocus,0);
                
                return;
            }

            // Row a's type. With no selection it falls back to PHONE_MOBILE, as every phone row
            // below does.
            if (ui_cbbTel_a.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_a.SelectedItem;
                Item.TelNum[0].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[0].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }

            // Row a must be non-empty. The test is against "" only, so spaces pass; focus goes to
            // ui_tbxTel_a through code 1.
            if (ui_tbxTel_a.Text == "")
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, Res.PHB_AlertITelephone, "", MessageBoxOption.None);
                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, setUIFocus, 1);

                return;
            }

            Item.TelNum[0].TelNum = ui_tbxTel_a.Text;
            // The title holds the slot's shortcut as text; a hidden title of "-1" yields -1,
            // meaning no shortcut.
            if (ui_btnShortCut_a != null)
            {
                if (ui_btnShortCut_a.TitleText != null)
                {
                    Item.TelNum[0].TelShortCut = int.Parse(ui_btnShortCut_a.TitleText);
                }
            }

            // KeyNumber takes row a's number, which the check above made non-empty.
            Item.KeyNumber = ui_tbxTel_a.Text;

            // Row a is never empty at this point, so it always occupies slot 0 and the index
            // becomes 1.
            if (ui_tbxTel_a.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_b.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_b.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }

            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_b.Text;
            if (ui_btnShortCut_b != null)
            {
                if (ui_btnShortCut_b.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_b.TitleText);
                }
            }

            if (ui_tbxTel_b.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_c.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_c.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_c.Text;
            if (ui_btnShortCut_c != null)
            {
                if (ui_btnShortCut_c.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_c.TitleText);
                }
            }
            if (ui_tbxTel_c.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_d.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_d.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_d.Text;
            if (ui_btnShortCut_d != null)
            {
                if (ui_btnShortCut_d.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_d.TitleText);
                }
            }
            if (ui_tbxTel_d.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbEmailtype_a.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbEmailtype_a.SelectedItem;
                // Email type comes from pbComboItem.FindNormalTypeValue, or HOME when nothing is
                // selected.
                Item.Email[0].Type = pbComboItem.FindNormalTypeValue(tempItem);
            }
            else
            {
                Item.Email[0].Type = NormalData.TYPE.HOME;
            }
            // The format check runs before Value is stored, so a rejected address leaves the
            // previous value in Email[0]. Whether an empty box passes is decided by
            // CheckEmailFormat.
            if (PhonebookItem.CheckEmailFormat(ui_tbxEmail_a.Text) == false)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, Res.PHB_CheckWrongEmailFormat, "", MessageBoxOption.None);
                return;
            }

            Item.Email[0].Value = ui_tbxEmail_a.Text;

            // Address 0 is read from the basic controls; detail row 1 is not read, since LostFocus
            // copies it here.
            if (ui_cbbAddrArea.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbAddrArea.SelectedItem;
                Item.Address[0].DomesticType = pbComboItem.FinxDomesticTypeValue(tempItem);
            }
            else
            {
                Item.Address[0].DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
            }

            if (ui_cbbAddrType.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbAddrType.SelectedItem;
                Item.Address[0].AddrType = pbComboItem.FindNormalTypeValue(tempItem);
            }
            else
            {
                Item.Address[0].AddrType = NormalData.TYPE.OFFICE;
            }

            Item.Address[0].AddrPostalCode = ui_tbxPostalCode.Text;
            Item.Address[0].AddrRegion = ui_tbxRegion.Text;
            Item.Address[0].AddrLocality = ui_tbxLocality.Text;
            Item.Address[0].AddrStreet = ui_tbxStreet.Text;
            Item.Address[0].AddrExt = ui_tbxExt.Text;
            Item.Address[0].AddrPobox = ui_tbxPostCode.Text;
            Item.Address[0].AddrCountry = ui_tbxCountry.Text;

            Item.Memo = ui_tbxMemo.Text;

            Item.TitleName = ui_tbxTitle.Text;
            Item.SuffixName = ui_tbxSuffixName.Text;
            Item.MiddleName = ui_tbxMiddleName.Text;
            Item.DisplayName = ui_tbxDisplayName.Text;
            Item.NickName = ui_tbxNickName.Text;
            Item.ReadingFirstName = ui_tbxReadingName.Text;

            DateTime tempDateTime;

            // A date is stored only when the box is non-empty, differs from the default string and
            // parses; otherwise the default date is stored. tempDateTime only receives the
            // TryParse result, and the text is parsed again for the stored value.
            if (ui_tbxDateData1.Text != "" && ui_tbxDateData1.Text != PhonebookItem.DefaultDateTimeSting
                && DateTime.TryParse(ui_tbxDateData1.Text, out tempDateTime))
            {
                Item.Anniversary = DateTime.Parse(ui_tbxDateData1.Text);

                // In three-state mode the caption gives 0 for Solar or 1 for Lunar. The remaining
                // Leaf caption is checked again with ValidateDateTypeChange, and a refusal shows a
                // message and stops OK. In two-state mode, IsChecked gives 1 and otherwise 0.
                if (_supportCalendarLeaf)
                {
                    if ((string)ui_btnDateData1_Korea.Content == Res.PHB_CSV_Solar)
                    {
                        Item.AnniversaryType = 0;
                    }
                    else if ((string)ui_btnDateData1_Korea.Content == Res.PHB_CSV_Lunar)
                    {
                        Item.AnniversaryType = 1;
                    }
                    else if(PhonebookItem.ValidateDateTypeChange(ui_tbxDateData1.Text))
                    {
                        Item.AnniversaryType = 2;
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, "날짜 입력이 잘못되었습니다."
                                                         , "", MessageBoxOption.None);
                        return;
                    }
                }
                else
                {
                    if (ui_btnDateData1.IsChecked == true)
                    {
                        Item.AnniversaryType = 1;
                    }
                    else
                    {
                        Item.AnniversaryType = 0;
                    }
                }
            }
            else
            {
                Item.Anniversary = DateTime.Parse(PhonebookItem.DefaultDateTimeSting);
            }

            // Birthday follows the same rules, using ui_tbxDateData2 and the ui_btnDateData2
            // buttons.
            if (ui_tbxDateData2.Text != "" && ui_tbxDateData2.Text != PhonebookItem.DefaultDateTimeSting
                && DateTime.TryParse(ui_tbxDateData2.Text, out tempDateTime))
            {
                Item.Birthday = DateTime.Parse(ui_tbxDateData2.Text);

                if (_supportCalendarLeaf)
                {
                    if ((string)ui_btnDateData2_Korea.Content == Res.PHB_CSV_Solar)
                    {
                        Item.BirthdayType = 0;
                    }
                    else if ((string)ui_btnDateData2_Korea.Content == Res.PHB_CSV_Lunar)
                    {
                        Item.BirthdayType = 1;
                    }
                    else if(PhonebookItem.ValidateDateTypeChange(ui_tbxDateData2.Text))
                    {
                        Item.BirthdayType = 2;
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, "날짜 입력이 잘못되었습니다."
                                                         , "", MessageBoxOption.None);
                        return;
                    }
                }
                else
                {
                    if (ui_btnDateData2.IsChecked == true)
                    {
                        Item.BirthdayType = 1;
                    }
                    else
                    {
                        Item.BirthdayType = 0;
                    }
                }
            }
            else
            {
                Item.Birthday = DateTime.Parse(PhonebookItem.DefaultDateTimeSting);
            }

            // Item.ConvertIndexToBlood receives the raw combo index, -1 when nothing is selected.
            Item.ConvertIndexToBlood(ui_cbbBlood.SelectedIndex);
            Item.Hobby = ui_tbxHobby.Text;

            Item.GovermentID = ui_tbxGovermentID.Text;
            Item.CustomerID = ui_tbxCustomerID.Text;
            Item.Account = ui_tbxAccount.Text;

            Item.Spouse = ui_tbxSpouseName.Text;
            Item.Children = ui_tbxChildrenName.Text;

            Item.CompanyName = ui_tbxCompanyName.Text;
            Item.Department = ui_tbxDepartmentName.Text;
            Item.JobTitle = ui_tbxJobTitle.Text;
            Item.OfficeLocation = ui_tbxOfficeLocation.Text;
            Item.AssistantName = ui_tbxAssistantName.Text;
            Item.AsisstantNumber = ui_tbxAssistantTel.Text;
            Item.Manager = ui_tbxManagerName.Text;

            // Detail rows 5–14 continue from the slot left after rows a–d; rows 1–4 are not read
            // because they mirror a–d. Row 14 never advances the index, so the last write lands at
            // most on slot 13.
            if (ui_cbbTel_5.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_5.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_5.Text;
            if (ui_btnShortCut_5 != null)
            {
                if (ui_btnShortCut_5.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_5.TitleText);
                }
            }
            if (ui_tbxTel_5.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_6.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_6.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_6.Text;
            if (ui_btnShortCut_6 != null)
            {
                if (ui_btnShortCut_6.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_6.TitleText);
                }
            }
            if (ui_tbxTel_6.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_7.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_7.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_7.Text;
            if (ui_btnShortCut_7 != null)
            {
                if (ui_btnShortCut_7.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_7.TitleText);
                }
            }
            if (ui_tbxTel_7.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_8.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_8.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_8.Text;
            if (ui_btnShortCut_8 != null)
            {
                if (ui_btnShortCut_8.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_8.TitleText);
                }
            }
            if (ui_tbxTel_8.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_9.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_9.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_9.Text;
            if (ui_btnShortCut_9 != null)
            {
                if (ui_btnShortCut_9.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_9.TitleText);
                }
            }
            if (ui_tbxTel_9.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_10.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_10.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_10.Text;
            if (ui_btnShortCut_10 != null)
            {
                if (ui_btnShortCut_10.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_10.TitleText);
                }
            }
            if (ui_tbxTel_10.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_11.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_11.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_11.Text;
            if (ui_btnShortCut_11 != null)
            {
                if (ui_btnShortCut_11.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_11.TitleText);
                }
            }
            if (ui_tbxTel_11.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_12.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_12.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_12.Text;
            if (ui_btnShortCut_12 != null)
            {
                if (ui_btnShortCut_12.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_12.TitleText);
                }
            }
            if (ui_tbxTel_12.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_13.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_13.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_13.Text;
            if (ui_btnShortCut_13 != null)
            {
                if (ui_btnShortCut_13.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_13.TitleText);
                }
            }
            if (ui_tbxTel_13.Text.Length > 0)
            {
                emptyIndex++;
            }

            if (ui_cbbTel_14.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbTel_14.SelectedItem;
                Item.TelNum[emptyIndex].TelType = pbComboItem.FindTelTypeValue(tempItem);
            }
            else
            {
                Item.TelNum[emptyIndex].TelType = TelNumbers.TEL_TYPE.PHONE_MOBILE;
            }
            Item.TelNum[emptyIndex].TelNum = ui_tbxTel_14.Text;
            if (ui_btnShortCut_14 != null)
            {
                if (ui_btnShortCut_14.TitleText != null)
                {
                    Item.TelNum[emptyIndex].TelShortCut = int.Parse(ui_btnShortCut_14.TitleText);
                }
            }

            // Clears numbers and shortcuts after the last written slot. Example: only a and b
            // filled gives index 2; rows c through 14 all write slot 2, and slots 3–13 are emptied
            // here.
            for (int i = emptyIndex + 1; i < 14; i++)
            {
                Item.TelNum[i].TelNum = "";
                Item.TelNum[i].TelShortCut = -1;
            }

            // Addresses 1 and 2 come from detail rows 2 and 3, with the same fallbacks as the
            // basic address, DOMESTIC and OFFICE.
            if (ui_cbbAddrArea_2.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbAddrArea_2.SelectedItem;
                Item.Address[1].DomesticType = pbComboItem.FinxDomesticTypeValue(tempItem);
            }
            else
            {
                Item.Address[1].DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
            }
            if (ui_cbbAddrType_2.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbAddrType_2.SelectedItem;
                Item.Address[1].AddrType = pbComboItem.FindNormalTypeValue(tempItem);
            }
            else
            {
                Item.Address[1].AddrType = NormalData.TYPE.OFFICE;
            }

            Item.Address[1].AddrPostalCode = ui_tbxPostalCode_2.Text;
            Item.Address[1].AddrRegion = ui_tbxRegion_2.Text;
            Item.Address[1].AddrLocality = ui_tbxLocality_2.Text;
            Item.Address[1].AddrStreet = ui_tbxStreet_2.Text;
            Item.Address[1].AddrExt = ui_tbxExt_2.Text;
            Item.Address[1].AddrPobox = ui_tbxPostCode_2.Text;
            Item.Address[1].AddrCountry = ui_tbxCountry2.Text;

            if (ui_cbbAddrArea_3.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbAddrArea_3.SelectedItem;
                Item.Address[2].DomesticType = pbComboItem.FinxDomesticTypeValue(tempItem);
            }
            else
            {
                Item.Address[2].DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
            }
            if (ui_cbbAddrType_3.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbAddrType_3.SelectedItem;
                Item.Address[2].AddrType = pbComboItem.FindNormalTypeValue(tempItem);
            }
            else
            {
                Item.Address[2].AddrType = NormalData.TYPE.OFFICE;
            }
            Item.Address[2].AddrPostalCode = ui_tbxPostalCode_3.Text;
            Item.Address[2].AddrRegion = ui_tbxRegion_3.Text;
            Item.Address[2].AddrLocality = ui_tbxLocality_3.Text;
            Item.Address[2].AddrStreet = ui_tbxStreet_3.Text;
            Item.Address[2].AddrExt = ui_tbxExt_3.Text;
            Item.Address[2].AddrPobox = ui_tbxPostCode_3.Text;
            Item.Address[2].AddrCountry = ui_tbxCountry3.Text;

            // Slot for the second email: 1 when GetEmailCount reports any entry, otherwise 0, in
            // which case the second email takes slot 0.
            int index2 = 0;

            // The second email is checked before anything of it is written.
            if (PhonebookItem.CheckEmailFormat(ui_tbxEmail_2.Text) == false)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, Res.PHB_CheckWrongEmailFormat, "", MessageBoxOption.None);
                return;
            }

            if (Item.GetEmailCount() > 0)
            {
                index2++;
            }
            if (ui_cbbEmailtype_2.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbEmailtype_2.SelectedItem;
                Item.Email[index2].Type = pbComboItem.FindNormalTypeValue(tempItem);
            }
            else
            {
                Item.Email[index2].Type = NormalData.TYPE.HOME;
            }
            Item.Email[index2].Value = ui_tbxEmail_2.Text;
            // The third email goes to slot 1 when one entry is counted, to slot 2 when two or more
            // are, and to slot 0 when none is. Its type is written before its format check.
            if (Item.GetEmailCount() == 1)
            {
                index2 = 1;
            }
            else if (Item.GetEmailCount() >= 2)
            {
                index2 = 2;
            }
            if (ui_cbbEmailtype_3.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbEmailtype_3.SelectedItem;
                Item.Email[index2].Type = pbComboItem.FindNormalTypeValue(tempItem);
            }
            else
            {
                Item.Email[index2].Type = NormalData.TYPE.HOME;
            }

            if (PhonebookItem.CheckEmailFormat(ui_tbxEmail_3.Text) == false)
            {
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, Res.PHB_CheckWrongEmailFormat, "", MessageBoxOption.None);
                return;
            }
            Item.Email[index2].Value = ui_tbxEmail_3.Text;

            // URL 1 always fills slot 0. URL 2 goes to slot 1 when GetUrlCount reports any entry,
            // otherwise to slot 0.
            if (ui_cbbUrltype_1.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbUrltype_1.SelectedItem;
                Item.Url[0].Type = pbComboItem.FindNormalTypeValue(tempItem);
            }
            else
            {
                Item.Url[0].Type = NormalData.TYPE.HOME;
            }
            Item.Url[0].Value = ui_tbxUrl_1.Text;

            index2 = 0;
            if (Item.GetUrlCount() > 0)
            {
                index2++;
            }
            if (ui_cbbUrltype_2.SelectedIndex != -1)
            {
                tempItem = (pbComboItem)ui_cbbUrltype_2.SelectedItem;
                Item.Url[index2].Type = pbComboItem.FindNormalTypeValue(tempItem);
            }
            else
            {
                Item.Url[index2].Type = NormalData.TYPE.HOME;
            }
            Item.Url[index2].Value = ui_tbxUrl_2.Text;


            // Messengers are compacted by text, with each non-empty box advancing the slot.
            // Example: boxes "", "x", "y" write "" to slot 0, then "x" over slot 0 and "y" to slot
            // 1.
            index2 = 0;

            Item.Messenger[0].Value = ui_tbxInstantMsg_1.Text;

            if (ui_tbxInstantMsg_1.Text.Length > 0)
            {
                index2++;
            }
            Item.Messenger[index2].Value = ui_tbxInstantMsg_2.Text;

            if (ui_tbxInstantMsg_2.Text.Length > 0)
            {
                index2++;
            }
            Item.Messenger[index2].Value = ui_tbxInstantMsg_3.Text;

            // MatchList ends with one GROUP_ID-only row per checked non-default category; a
            // contact in just the default group gets an empty list.
            if (MatchList == null)
            {
                MatchList = new GroupMatchItems();
            }
            else
            {
                MatchList.Clear();
            }

            foreach (CategoryListItem item in _categoryList)
            {
                if (item.Checked)
                {
                    if (item.GroupName != PhoneBookGroupItem.DefaultGroupName)
                    {
                        GroupMacthItem macthItem = new GroupMacthItem();
                        macthItem.GROUP_ID = item.RecordID;

                        MatchList.Add(macthItem);
                    }
                }
            }

            // Set only after every check has passed; ClosePopupWindow then ends the frame so Popup
            // can read the result.
            isValidate = true;
            ClosePopupWindow();
        }
        
        /// <summary>
        /// 전달받은 값에 해당하는 텍스트 박스에 Focus 한다.
        /// </summary>
        /// <param name="elementnumber"></param>
        private void SetUIFocusFunction(int elementnumber)
        {
            // Any code other than 0 and 1 moves no focus.
            if (elementnumber == 0)
            {
                // 이름 텍스트 박스
                // 첫번째 이름 칸에 내용이 없으면 그 칸에, 아니면 두번째 칸에 Focus
                if (ui_tbxFirstName.Text.Length == 0)
                {
                    ui_tbxFirstName.Focus();
                }
                else
                {
                    ui_tbxLastName.Focus();
                }
            }
            else if (elementnumber == 1)
            {
                // 전화 번호 첫번째 텍스트 박스                
                ui_tbxTel_a.Focus();
            }
        }

        /// <summary>
        /// Whichever element raised it, Return appends a line break to the end of the memo text
        /// rather than at the caret.
        /// </summary>
        private void OnWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                ui_tbxMemo.Text += Environment.NewLine;
            }
        }

        #region Set Lost Focus
        /// <summary>
        /// Each mirrored pair has a handler in both directions. Assigning Text or SelectedIndex
        /// from code does not raise LostFocus, so one copy never triggers the opposite copy.
        /// </summary>
        private void SetLostFocusEvent()
        {
            SetLostFocusEventBasic();
            SetLostFocusEventDetail();
            SetLostFocusEventTel();
            SetLostFocusAddr();
            SetLostFocusEventInternet();
        }

        private void SetLostFocusEventBasic()
        {
            // Basic set to detail set, each on leaving the field: names to the detail name boxes,
            // rows a–d to rows 1–4, the first email to email row 1 and the basic address to
            // address row 1.
            ui_tbxFirstName.LostFocus += new RoutedEventHandler(ui_tbxFirstName_LostFocus);
            ui_tbxLastName.LostFocus += new RoutedEventHandler(ui_tbxLastName_LostFocus);

            ui_cbbTel_a.LostFocus += new RoutedEventHandler(ui_cbbTel_a_LostFocus);
            ui_tbxTel_a.LostFocus += new RoutedEventHandler(ui_tbxTel_a_LostFocus);
            ui_cbbTel_b.LostFocus += new RoutedEventHandler(ui_cbbTel_b_LostFocus);
            ui_tbxTel_b.LostFocus += new RoutedEventHandler(ui_tbxTel_b_LostFocus);
            ui_cbbTel_c.LostFocus += new RoutedEventHandler(ui_cbbTel_c_LostFocus);
            ui_tbxTel_c.LostFocus += new RoutedEventHandler(ui_tbxTel_c_LostFocus);
            ui_cbbTel_d.LostFocus += new RoutedEventHandler(ui_cbbTel_d_LostFocus);
            ui_tbxTel_d.LostFocus += new RoutedEventHandler(ui_tbxTel_d_LostFocus);
            ui_cbbEmailtype_a.LostFocus += new RoutedEventHandler(ui_cbbEmailtype_a_LostFocus);
            ui_tbxEmail_a.LostFocus += new RoutedEventHandler(ui_tbxEmail_a_LostFocus);

            ui_cbbAddrArea.LostFocus += new RoutedEventHandler(ui_cbbAddrArea_LostFocus);
            ui_cbbAddrType.LostFocus += new RoutedEventHandler(ui_cbbAddrType_LostFocus);
            ui_tbxPostalCode.LostFocus += new RoutedEventHandler(ui_tbxPostalCode_LostFocus);
            ui_tbxRegion.LostFocus += new RoutedEventHandler(ui_tbxRegion_LostFocus);
            ui_tbxLocality.LostFocus += new RoutedEventHandler(ui_tbxLocality_LostFocus);
            ui_tbxStreet.LostFocus += new RoutedEventHandler(ui_tbxStreet_LostFocus);
            ui_tbxExt.LostFocus += new RoutedEventHandler(ui_tbxExt_LostFocus);
            ui_tbxPostCode.LostFocus += new RoutedEventHandler(ui_tbxPostCode_LostFocus);
        }

        void ui_tbxPostCode_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxPostCode_1.Text = ui_tbxPostCode.Text;
        }

        void ui_tbxExt_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxExt_1.Text = ui_tbxExt.Text;
        }

        void ui_tbxStreet_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxStreet_1.Text = ui_tbxStreet.Text;
        }

        void ui_tbxLocality_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxLocality_1.Text = ui_tbxLocality.Text;
        }

        void ui_tbxRegion_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxRegion_1.Text = ui_tbxRegion.Text;
        }

        void ui_tbxPostalCode_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxPostalCode_1.Text = ui_tbxPostalCode.Text;
        }

        void ui_cbbAddrType_LostFocus(object sender, RoutedEventArgs e)
        {
            // Copying SelectedIndex works because both combos are bound to the same list object.
            ui_cbbAddrType_1.SelectedIndex = ui_cbbAddrType.SelectedIndex;
        }

        void ui_cbbAddrArea_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbAddrArea_1.SelectedIndex = ui_cbbAddrArea.SelectedIndex;
        }

        void ui_tbxEmail_a_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxEmail_1.Text = ui_tbxEmail_a.Text;
        }

        void ui_cbbEmailtype_a_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbEmailtype_1.SelectedIndex = ui_cbbEmailtype_a.SelectedIndex;
        }

        void ui_tbxTel_d_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxTel_4.Text = ui_tbxTel_d.Text;
        }

        void ui_tbxTel_c_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxTel_3.Text = ui_tbxTel_c.Text;
        }

        void ui_tbxTel_b_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxTel_2.Text = ui_tbxTel_b.Text;
        }

        void ui_cbbTel_d_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbTel_4.SelectedIndex = ui_cbbTel_d.SelectedIndex;
        }

        void ui_cbbTel_c_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbTel_3.SelectedIndex = ui_cbbTel_c.SelectedIndex;
        }

        void ui_cbbTel_b_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbTel_2.SelectedIndex = ui_cbbTel_b.SelectedIndex;
        }

        void ui_tbxTel_a_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxTel_1.Text = ui_tbxTel_a.Text;
        }

        void ui_cbbTel_a_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbTel_1.SelectedIndex = ui_cbbTel_a.SelectedIndex;
        }

        void ui_tbxLastName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Boxes are copied as they stand; the first/last swap happens only between controls
            // and Item, so both name pairs share one orientation.
            ui_tbxLastName2.Text = ui_tbxLastName.Text;
        }

        void ui_tbxFirstName_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxFirstName2.Text = ui_tbxFirstName.Text;
        }

        private void SetLostFocusEventDetail()
        {
            // Detail name boxes back to the basic ones.
            ui_tbxLastName2.LostFocus += new RoutedEventHandler(ui_tbxLastName2_LostFocus);
            ui_tbxFirstName2.LostFocus += new RoutedEventHandler(ui_tbxFirstName2_LostFocus);
        }

        void ui_tbxFirstName2_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxFirstName.Text = ui_tbxFirstName2.Text;
        }

        void ui_tbxLastName2_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxLastName.Text = ui_tbxLastName2.Text;
        }

        private void SetLostFocusEventTel()
        {
            // Only rows 1–4 mirror back; rows 5–14 have no basic twin.
            ui_cbbTel_1.LostFocus += new RoutedEventHandler(ui_cbbTel_1_LostFocus);
            ui_tbxTel_1.LostFocus += new RoutedEventHandler(ui_tbxTel_1_LostFocus);
            ui_cbbTel_2.LostFocus += new RoutedEventHandler(ui_cbbTel_2_LostFocus);
            ui_tbxTel_2.LostFocus += new RoutedEventHandler(ui_tbxTel_2_LostFocus);
            ui_cbbTel_3.LostFocus += new RoutedEventHandler(ui_cbbTel_3_LostFocus);
            ui_tbxTel_3.LostFocus += new RoutedEventHandler(ui_tbxTel_3_LostFocus);
            ui_cbbTel_4.LostFocus += new RoutedEventHandler(ui_cbbTel_4_LostFocus);
            ui_tbxTel_4.LostFocus += new RoutedEventHandler(ui_tbxTel_4_LostFocus);
        }

        void ui_tbxTel_4_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxTel_d.Text = ui_tbxTel_4.Text;
        }

        void ui_cbbTel_4_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbTel_d.SelectedIndex = ui_cbbTel_4.SelectedIndex;
        }

        void ui_tbxTel_3_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxTel_c.Text = ui_tbxTel_3.Text;
        }

        void ui_cbbTel_3_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbTel_c.SelectedIndex = ui_cbbTel_3.SelectedIndex;
        }

        void ui_tbxTel_2_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxTel_b.Text = ui_tbxTel_2.Text;
        }

        void ui_cbbTel_2_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbTel_b.SelectedIndex = ui_cbbTel_2.SelectedIndex;
        }

        void ui_tbxTel_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxTel_a.Text = ui_tbxTel_1.Text;
        }

        void ui_cbbTel_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbTel_a.SelectedIndex = ui_cbbTel_1.SelectedIndex;
        }

        private void SetLostFocusAddr()
        {
            // Detail address row 1 back to the basic address; its country box is wired in
            // InitCountryControl.
            ui_cbbAddrArea_1.LostFocus += new RoutedEventHandler(ui_cbbAddrArea_1_LostFocus);
            ui_cbbAddrType_1.LostFocus += new RoutedEventHandler(ui_cbbAddrType_1_LostFocus);
            ui_tbxPostalCode_1.LostFocus += new RoutedEventHandler(ui_tbxPostalCode_1_LostFocus);
            ui_tbxRegion_1.LostFocus += new RoutedEventHandler(ui_tbxRegion_1_LostFocus);
            ui_tbxLocality_1.LostFocus += new RoutedEventHandler(ui_tbxLocality_1_LostFocus);
            ui_tbxStreet_1.LostFocus += new RoutedEventHandler(ui_tbxStreet_1_LostFocus);
            ui_tbxExt_1.LostFocus += new RoutedEventHandler(ui_tbxExt_1_LostFocus);
            ui_tbxPostCode_1.LostFocus += new RoutedEventHandler(ui_tbxPostCode_1_LostFocus);
        }

        void ui_tbxPostCode_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxPostCode.Text = ui_tbxPostCode_1.Text;
        }

        void ui_tbxExt_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxExt.Text = ui_tbxExt_1.Text;
        }

        void ui_tbxStreet_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxStreet.Text = ui_tbxStreet_1.Text;
        }

        void ui_tbxLocality_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxLocality.Text = ui_tbxLocality_1.Text;
        }

        void ui_tbxRegion_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxRegion.Text = ui_tbxRegion_1.Text;
        }

        void ui_tbxPostalCode_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxPostalCode.Text = ui_tbxPostalCode_1.Text;
        }

        void ui_cbbAddrType_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbAddrType.SelectedIndex = ui_cbbAddrType_1.SelectedIndex;
        }

        void ui_cbbAddrArea_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbAddrArea.SelectedIndex = ui_cbbAddrArea_1.SelectedIndex;
        }

        private void SetLostFocusEventInternet()
        {
            // Email row 1 back to the basic email.
            ui_cbbEmailtype_1.LostFocus += new RoutedEventHandler(ui_cbbEmailtype_1_LostFocus);
            ui_tbxEmail_1.LostFocus += new RoutedEventHandler(ui_tbxEmail_1_LostFocus);
        }

        void ui_tbxEmail_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxEmail_a.Text = ui_tbxEmail_1.Text;
        }

        void ui_cbbEmailtype_1_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_cbbEmailtype_a.SelectedIndex = ui_cbbEmailtype_1.SelectedIndex;
        }
        #endregion

        #region Apply
        /// <summary>
        /// Copies the detail set into the basic set in one pass: names, phone rows 1–4, the email
        /// type and address row 1.
        /// </summary>
        private void ApplyUi_grdBasic()
        {
            ui_tbxFirstName.Text = ui_tbxFirstName2.Text;
            ui_tbxLastName.Text = ui_tbxLastName2.Text;

            ui_cbbTel_a.SelectedIndex = ui_cbbTel_1.SelectedIndex;
            ui_tbxTel_a.Text = ui_tbxTel_1.Text;
            ui_cbbTel_b.SelectedIndex = ui_cbbTel_2.SelectedIndex;
            ui_tbxTel_b.Text = ui_tbxTel_2.Text;
            ui_cbbTel_c.SelectedIndex = ui_cbbTel_3.SelectedIndex;
            ui_tbxTel_c.Text = ui_tbxTel_3.Text;
            ui_cbbTel_d.SelectedIndex = ui_cbbTel_4.SelectedIndex;
            ui_tbxTel_d.Text = ui_tbxTel_4.Text;

            ui_cbbEmailtype_a.SelectedIndex = ui_cbbEmailtype_1.SelectedIndex;
            ui_tbxEmail_a.Text = ui_tbxEmail_a.Text;

            ui_cbbAddrArea.SelectedIndex = ui_cbbAddrArea_1.SelectedIndex;
            ui_cbbAddrType.SelectedIndex = ui_cbbAddrType_1.SelectedIndex;
            ui_tbxPostalCode.Text = ui_tbxPostalCode_1.Text;
            ui_tbxRegion.Text = ui_tbxRegion_1.Text;
            ui_tbxLocality.Text = ui_tbxLocality_1.Text;
            ui_tbxStreet.Text = ui_tbxStreet_1.Text;
            ui_tbxExt.Text = ui_tbxExt_1.Text;
            ui_tbxPostCode.Text = ui_tbxPostCode_1.Text;
        }

        /// <summary>
        /// Basic names into the detail name boxes.
        /// </summary>
        private void ApplyUi_grdDetail()
        {
            ui_tbxLastName2.Text = ui_tbxLastName.Text;
            ui_tbxFirstName2.Text = ui_tbxFirstName.Text;
        }

        /// <summary>
        /// Basic phone rows a–d into detail rows 1–4.
        /// </summary>
        private void ApplyUi_grdTel()
        {
            ui_cbbTel_1.SelectedIndex = ui_cbbTel_a.SelectedIndex;
            ui_tbxTel_1.Text = ui_tbxTel_a.Text;
            ui_cbbTel_2.SelectedIndex = ui_cbbTel_b.SelectedIndex;
            ui_tbxTel_2.Text = ui_tbxTel_b.Text;
            ui_cbbTel_3.SelectedIndex = ui_cbbTel_c.SelectedIndex;
            ui_tbxTel_3.Text = ui_tbxTel_c.Text;
            ui_cbbTel_4.SelectedIndex = ui_cbbTel_d.SelectedIndex;
            ui_tbxTel_4.Text = ui_tbxTel_d.Text;
        }

        /// <summary>
        /// Basic address into detail address row 1, country excluded.
        /// </summary>
        private void ApplyUi_grdAddr()
        {
            ui_cbbAddrArea_1.SelectedIndex = ui_cbbAddrArea.SelectedIndex;
            ui_cbbAddrType_1.SelectedIndex = ui_cbbAddrType.SelectedIndex;
            ui_tbxPostalCode_1.Text = ui_tbxPostalCode.Text;
            ui_tbxRegion_1.Text = ui_tbxRegion.Text;
            ui_tbxLocality_1.Text = ui_tbxLocality.Text;
            ui_tbxStreet_1.Text = ui_tbxStreet.Text;
            ui_tbxExt_1.Text = ui_tbxExt.Text;
            ui_tbxPostCode_1.Text = ui_tbxPostCode.Text;
        }

        /// <summary>
        /// Basic email into email row 1.
        /// </summary>
        private void ApplyUi_grdInternet()
        {
            ui_cbbEmailtype_1.SelectedIndex = ui_cbbEmailtype_a.SelectedIndex;
            ui_tbxEmail_1.Text = ui_tbxEmail_a.Text;
        }
        #endregion

        /// <summary>
        /// 사진 이미지 선택
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_imgPhoto_Click(object sender, RoutedEventArgs e)
        {
            // Shows a file picker inside a frame, and only OK with a non-empty name of an existing
            // file goes on. The type and path are set before decoding, so the catch can reset both
            // when the file is not a usable image. DecodePixelWidth decodes at the control's width
            // rather than at full size.
            string fileName = "";

            OpenFileWindow ofd = new OpenFileWindow();

            ofd.MultiSelect = false;
            ofd.Filter = PhoneBookMainViewModel.SupportPhotoImageFormat;

            MessageBoxFrame messageBox = new MessageBoxFrame(ofd, Res.PHB_ADD_MEMBER);

            WidgetEventAgent.PopupSubFrame(this, messageBox, true);

            if (messageBox.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                if (ofd.FileName != null)
                {
                    fileName = ofd.FileName;
                }
                else
                {
                    return;
                }

                if (fileName.Length == 0)
                {
                    return;
                }
                if (File.Exists(fileName) == false)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            if (this.Item == null)
            {
                this.Item = new PhonebookItem();
            }

            try
            {
                this.Item.Photo_Type = PhonebookItem.Photo_Image;
                this.Item.ThumbNailPath = fileName;

                BitmapImage src = new BitmapImage();
                src.BeginInit();
                src.UriSource = new Uri(Item.ThumbNailPath);
                src.DecodePixelWidth = (int)ui_imgPhoto.Width;
                src.EndInit();
                ui_imgPhoto.Source = src;
                ShowAddPhoto(false);
            }
            catch 
            {
                Trace.WriteLine("[PhoneBookWidget]이미지 등록중에 애러 발생");

                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, Res.PHB_RegisterWrongImageFormat, "", MessageBoxOption.None);

                // 설정이 꼬일 수 있으니 다시 Default값으로 돌려 놓음
                this.Item.Photo_Type = PhonebookItem.Photo_None;
                this.Item.ThumbNailPath = null;

                ShowAddPhoto(true);
            }
        }

        /// <summary>
        /// Appends two menu entries each time it runs, so it is called once, from
        /// SettingUpdateItem. The photo entry reuses ui_imgPhoto_Click and the icon entry reuses
        /// ui_iconPhoto_MouseLeftButtonUp.
        /// </summary>
        private void SetSupportIcon()
        {
            if (_supportIcon)
            {
                MenuItem addImage = new MenuItem();
                addImage.Header = "사진";
                addImage.Click += new RoutedEventHandler(ui_imgPhoto_Click);

                ui_mimAddPicture.Items.Add(addImage);

                MenuItem addIcon = new MenuItem();
                addIcon.Header = "아이콘";
                addIcon.Click += new RoutedEventHandler(ui_iconPhoto_MouseLeftButtonUp);

                ui_mimAddPicture.Items.Add(addIcon);

                ui_btnAddPhoto.Visibility = Visibility.Collapsed;
            }
            else
            {
                ui_btnAddPhoto.Visibility = Visibility.Visible;
                ui_mimOuter.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// true shows the empty state: the add control is visible, the delete button hidden,
        /// hovering the image no longer reveals it, and the image is unstretched. false shows a
        /// picture stretched to fill, and hovering the image or the delete button reveals the
        /// delete button. Removing with a new delegate works because delegates compare by target
        /// and method.
        /// </summary>
        private void ShowAddPhoto(bool value)
        {
            if (value == true)
            {
                if (_supportIcon)
                {
                    ui_mimOuter.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_btnAddPhoto.Visibility = Visibility.Visible;
                }
                ui_btnDelPhoto.Visibility = Visibility.Collapsed;

                ui_imgPhoto.MouseEnter -= new MouseEventHandler(ui_imgPhoto_MouseEnter);
                ui_imgPhoto.MouseLeave -= new MouseEventHandler(ui_imgPhoto_MouseLeave);

                ui_imgPhoto.Stretch = Stretch.None;
            }
            else
            {
                if (_supportIcon)
                {
                    ui_mimOuter.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ui_btnAddPhoto.Visibility = Visibility.Collapsed;
                }

                ui_imgPhoto.MouseEnter += new MouseEventHandler(ui_imgPhoto_MouseEnter);
                ui_imgPhoto.MouseLeave += new MouseEventHandler(ui_imgPhoto_MouseLeave);

                ui_btnDelPhoto.MouseEnter += new MouseEventHandler(ui_imgPhoto_MouseEnter);
                ui_btnDelPhoto.MouseLeave += new MouseEventHandler(ui_imgPhoto_MouseLeave);

                ui_imgPhoto.Stretch = Stretch.Fill;
            }
        }

        private void ui_imgPhoto_MouseLeave(object sender, MouseEventArgs e)
        {
            ui_btnDelPhoto.Visibility = Visibility.Collapsed;
        }

        private void ui_imgPhoto_MouseEnter(object sender, MouseEventArgs e)
        {
            ui_btnDelPhoto.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Nothing happens without an Item, or when the image already shows the URI in
        /// addphotosource. Otherwise the photo type and path are cleared and that image is shown
        /// again through ImageSourceConverter.
        /// </summary>
        private void ui_btnDelPhoto_Click(object sender, RoutedEventArgs e)
        {
            ui_btnDelPhoto.Visibility = Visibility.Collapsed;

            string addphotosource = "pack://application:,,,/CalleVex.Widget.PhoneBook;component/images/tmpPlus.png";

            if (this.Item == null)
                return;

            if (ui_imgPhoto.Source.ToString().Equals(addphotosource))
                return;

            this.Item.Photo_Type = PhonebookItem.Photo_None;
            this.Item.ThumbNailPath = null;
            ImageSourceConverter isc = new ImageSourceConverter();
            ImageSource imgsrc = (ImageSource)isc.ConvertFromString(addphotosource);

            ui_imgPhoto.Source = imgsrc;
            ShowAddPhoto(true);
        }

        string MakeFileName(string path)
        {
            DateTime currentdt = new DateTime();

            currentdt = new DateTime();
            string filename = "";

            filename = currentdt.Month.ToString() + currentdt.Day.ToString()
                + currentdt.Hour.ToString() + currentdt.Minute.ToString()
                + currentdt.Minute.ToString() + currentdt.Second.ToString() + ".jpg";

            return filename;
        }

        /// <summary>
        /// The template folder is created before the icon picker opens, and a null result means
        /// cancel. A chosen icon is stored as Photo_Icon, with its file path and its index in
        /// Photo, the value SettingUpdateItem later turns back into a path. A failure resets all
        /// three fields.
        /// </summary>
        private void ui_iconPhoto_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            if (this._supportIcon)
            {
                string pcIconPath = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath + "\\Template";
                if (Directory.Exists(pcIconPath) == false)
                {
                    Directory.CreateDirectory(pcIconPath);
                }

                IconItem iconItem = PhoneIconEditPopup.Popup(this, _iconFilePath);

                if (iconItem != null)
                {
                    try
                    {
                        if (this.Item == null)
                        {
                            this.Item = new PhonebookItem();
                        }

                        this.Item.Photo_Type = PhonebookItem.Photo_Icon;
                        this.Item.ThumbNailPath = iconItem.FilePath;
                        this.Item.Photo = iconItem.Index.ToString();

                        BitmapImage src = new BitmapImage();
                        src.BeginInit();
                        src.UriSource = new Uri(this.Item.ThumbNailPath);
                        src.DecodePixelWidth = (int)ui_imgPhoto.Width;
                        src.EndInit();
                        ui_imgPhoto.Source = src;
                        ShowAddPhoto(false);
                    }
                    catch
                    {
                        Trace.WriteLine("[PhoneBookWidget]d아이콘 등록중에 애러 발생");

                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Confirm, Res.PHB_RegisterWrongImageFormat, "", MessageBoxOption.None);

                        // 설정이 꼬일 수 있으니 다시 Default값으로 돌려 놓음
                        if (this.Item == null)
                        {
                            this.Item = new PhonebookItem();
                        }
                        this.Item.Photo_Type = PhonebookItem.Photo_None;
                        this.Item.ThumbNailPath = null;
                        this.Item.Photo = null;

                        ShowAddPhoto(true);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the text, keeping only characters CheckValidTelChars accepts and uppercasing p
        /// and w. A '+' past the first position is dropped silently, without the tooltip other
        /// rejected characters trigger. The box is rewritten only when the result differs, so the
        /// TextChanged raised by the rewrite sees clean text and stops.
        /// </summary>
        private void ui_tbxTelNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            LenTextBox tb = e.Source as LenTextBox;
            if (tb == null)
            {
                return;
            }

            String stringBeforeChanging = (e.Source as LenTextBox).Text;


            string changedText = "";

            if (stringBeforeChanging.Length > 0)
            {
                int charandex = 0;
                foreach (char charActive in stringBeforeChanging)
                {
                    // 첫 글자가 아닌 + 문자는 무시한다.
                    if (charandex == 0 || charActive != '+')
                    {
                        if (PhonebookItem.CheckValidTelChars(PhonebookItem.DefaultValidTelChars, false, Key.A, charActive) == true)
                        {
                            // 허용된 문자만 텍스트 박스에 입력되도록 하고 p, w 는 대문자로 바꾼다.
                            char charTemp;
                            if (charActive == 'p')
                            {
                                charTemp = 'P';
                            }
                            else if (charActive == 'w')
                            {
                                charTemp = 'W';
                            }
                            else
                            {
                                charTemp = charActive;
                            }
                            changedText += charTemp.ToString();
                        }
                        else
                        {
                            string filtererror = string.Format(Res.PHB_PEP_FILTERERROR_MSG, charActive);

                            LenTextBox _tbx = sender as LenTextBox;

                            _tbx.ErrorToolTipDispatcherTimer(filtererror);

                            _tbx.ToolTip = null;
                        }
                    }
                    charandex++;
                }
            }

            // 입력 받은 문자를 필터 할 때 선택 위치도 유지하기 위함
            TextBox myTextBox = e.Source as TextBox;
            if (myTextBox == null)
            {
                return;
            }
            // DeclareChangeBlock groups Clear and AppendText into one change. The caret and
            // selection are restored to their old numbers, so when the length is kept they stay in
            // place: typing p at the end of "12" gives "12P" with the caret still at 3.
            if (myTextBox.Text != changedText)
            {
                int nOriginalCaretPos = myTextBox.SelectionStart;
                int nOriginalSelectionLength = myTextBox.SelectionLength;

                using (myTextBox.DeclareChangeBlock())
                {
                    myTextBox.Clear();
                    myTextBox.AppendText(changedText);
                }

                myTextBox.SelectionStart = nOriginalCaretPos;
                myTextBox.SelectionLength = nOriginalSelectionLength;
            }
            
        }
       
        private void ui_tbxPostNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            LenTextBox tb = e.Source as LenTextBox;
            if (tb == null)
            {
                return;
            }
        }

        /// <summary>
        /// Applies the phone-box filter to this box: the same accepted characters, '+' only in
        /// first place, and p and w uppercased.
        /// </summary>
        private void ui_tbxGovermentNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            LenTextBox tb = e.Source as LenTextBox;
            if (tb == null)
            {
                return;
            }

            String stringBeforeChanging = (e.Source as LenTextBox).Text;

            string changedText = "";

            if (stringBeforeChanging.Length > 0)
            {
                int charandex = 0;
                foreach (char charActive in stringBeforeChanging)
                {
                    // 첫 글자가 아닌 + 문자는 무시한다.
                    if (charandex == 0 || charActive != '+')
                    {
                        if (PhonebookItem.CheckValidTelChars(PhonebookItem.DefaultValidTelChars, false, Key.A, charActive) == true)
                        {
                            // 허용된 문자만 텍스트 박스에 입력되도록 하고 p, w 는 대문자로 바꾼다.
                            char charTemp;
                            if (charActive == 'p')
                            {
                                charTemp = 'P';
                            }
                            else if (charActive == 'w')
                            {
                                charTemp = 'W';
                            }
                            else
                            {
                                charTemp = charActive;
                            }
                            changedText += charTemp.ToString();
                        }
                        else
                        {
                            string filtererror = string.Format(Res.PHB_PEP_FILTERERROR_MSG, charActive);

                            LenTextBox _tbx = sender as LenTextBox;

                            _tbx.ErrorToolTipDispatcherTimer(filtererror);

                            _tbx.ToolTip = null;
                        }
                    }
                    charandex++;
                }
            }

            // 입력 받은 문자를 필터 할 때 선택 위치도 유지하기 위함
            TextBox myTextBox = e.Source as TextBox;
            if (myTextBox == null)
            {
                return;
            }
            if (myTextBox.Text != changedText)
            {
                int nOriginalCaretPos = myTextBox.SelectionStart;
                int nOriginalSelectionLength = myTextBox.SelectionLength;

                using (myTextBox.DeclareChangeBlock())
                {
                    myTextBox.Clear();
                    myTextBox.AppendText(changedText);
                }

                myTextBox.SelectionStart = nOriginalCaretPos;
                myTextBox.SelectionLength = nOriginalSelectionLength;
            }
        }

        /// <summary>
        /// Discards the clone. isValidate stays false, so Popup returns no item.
        /// </summary>
        public void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Item = null;

            ClosePopupWindow();
        }

        /// <summary>
        /// The control must be hosted inside a SubFrame. The search walks up the visual tree, and
        /// if none is found the null result makes Close throw.
        /// </summary>
        private void ClosePopupWindow()
        {
            SubFrame popupWindow = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

            popupWindow.Close();
        }

        /// <summary>
        /// Builds the editor, titles it Add for a null item and Edit otherwise, stores the frame in
        /// popup before showing it and reads the outcome once PopupSubFrame returns. pItem is set
        /// only after a successful OK. matchList and groupList are returned whatever the outcome,
        /// and groupList is null when no group was created.
        /// </summary>
        public static Pb_PopupItem Popup(
            object owner,
            string popuptitle,
             IDeviceProfile profile,
            PhonebookItem item,
            PhoneBookGroupItems groupList,
            GroupMatchItems matchList,
            ShortcutDatas shortcutData,
            bool supportCalendarLeaf,
            string iconFilePath,
            ref MessageBoxFrame popup
            )
        {
            PhonebookEditPopup_LOCAL currentView = new PhonebookEditPopup_LOCAL(profile, item, groupList, matchList, shortcutData, supportCalendarLeaf, iconFilePath);

            string tempTitle = "";
            if (item == null)
            {
                tempTitle = Res.PHB_DetailPopupTitleAdd;
            }
            else
            {
                tempTitle = Res.PHB_DetailPopupTitleEdit;
            }

            MessageBoxFrame popupInfo = new MessageBoxFrame(currentView, tempTitle);
            popup = popupInfo;
            WidgetEventAgent.PopupSubFrame(owner, popupInfo, true);

            Pb_PopupItem returnPopup = new Pb_PopupItem();
            if (currentView.isValidate)
            {
                returnPopup.pItem = currentView.Item;
            }
            else
            {
                returnPopup.pItem = null;
            }
            returnPopup.matchList = currentView.MatchList;
            returnPopup.groupList = currentView.NewGroupList;

            return returnPopup;
        }
    }
}
