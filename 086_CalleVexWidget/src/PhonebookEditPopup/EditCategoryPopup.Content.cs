/*
 * A popup for choosing which phonebook groups an entry belongs to and for adding new groups. The
 * constructor builds one checkbox row for each non-default group, checked when matchList holds its
 * RecordID. The add button appends each new group to a cloned group list and to _newGroupList. OK
 * rebuilds the match list from the checked rows and stores it with the new groups in
 * GroupMatchData, which Popup returns.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;


namespace CalleVex.Widget.PhonebookEditPopup
{
    public partial class EditCategoryPopup : UserControl
    {
        public Pb_PopupItem GroupMatchData { get; set; }

        ObservableCollection<CategoryListItem> _categoryList = new ObservableCollection<CategoryListItem>();
        PhoneBookGroupItems _groupList = new PhoneBookGroupItems();
        /// <summary>
        /// Holds only the groups added in this popup; OK returns them as groupList.
        /// </summary>
        PhoneBookGroupItems _newGroupList = new PhoneBookGroupItems();
        GroupMatchItems _matchList = new GroupMatchItems();

        public EditCategoryPopup(PhoneBookGroupItems groupList, GroupMatchItems matchList, int length)
        {
            InitializeComponent();

            ui_btnAddCategory.ToolTip = CalleVex.Common.Resources.Res.PHB_RegisterCategory;

            // New groups are added to this clone, not to the caller's groupList.
            _groupList = (PhoneBookGroupItems)groupList.Clone();

            // A length of 0 keeps the text box's existing MaxLength.
            if (length != 0)
                ui_tbxNewCategory.MaxLength = length;

            // Keeps the caller's own collection, which OK later clears and refills.
            _matchList = matchList;

            CategoryListItem item;

            foreach (var value in groupList)
            {
                // Default groups get no row, so they can never be checked here.
                if (value.IsDefault == true) continue;

                item = new CategoryListItem();
                item.GroupName = value.ValidName;
                item.RecordID = value.RecordID;

                // Without a match list, every row starts unchecked.
                if (_matchList != null && _matchList.Count > 0)
                {
                    foreach (var matchValue in _matchList)
                    {
                        if (matchValue.GROUP_ID == value.RecordID)
                        {
                            item.Checked = true;
                            break;
                        }
                    }
                }
                else
                {
                    item.Checked = false;
                }

                _categoryList.Add(item);
            }

            ui_lbxCategory.ItemsSource = _categoryList;
        }

        public void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (_matchList == null)
            {
                _matchList = new GroupMatchItems();
            }
            else
            {
                // Clearing changes the collection the caller passed in, not a copy.
                _matchList.Clear();
            }

            GroupMacthItem groupMatchItem;
            foreach (var item in _categoryList)
            {
                if (item.Checked == true)
                {
                    groupMatchItem = new GroupMacthItem();
                    groupMatchItem.GROUP_ID = item.RecordID;
                    _matchList.Add(groupMatchItem);
                }
            }

            // Set only here, so GroupMatchData stays null after Cancel unless the caller assigned
            // it.
            if (GroupMatchData == null)
                GroupMatchData = new Pb_PopupItem();

            GroupMatchData.matchList = _matchList;
            GroupMatchData.groupList = _newGroupList;

            this.ClosePopupWindow();
        }
        public void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            CalleVex.UI.Controls.SubFrame messageBoxFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(this, typeof(CalleVex.UI.Controls.SubFrame)) as CalleVex.UI.Controls.SubFrame;
            messageBoxFrame.Close();
        }

        public static Pb_PopupItem Popup(object owner, PhoneBookGroupItems groupList, GroupMatchItems matchList, int length)
        {
            EditCategoryPopup contentcontrol = new EditCategoryPopup(groupList, matchList, length);

            CalleVex.UI.Controls.MessageBoxFrame messageBoxFrame = new CalleVex.UI.Controls.MessageBoxFrame(contentcontrol, CalleVex.Common.Resources.Res.PHB_EditCategory);

            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(owner, messageBoxFrame, true);

            // Read after PopupSubFrame returns. It holds the result only if OK was pressed.
            return contentcontrol.GroupMatchData;
        }

        private void ui_btnAddCategory_Click(object sender, RoutedEventArgs e)
        {
            string newCategoryName = ui_tbxNewCategory.Text;
            newCategoryName = newCategoryName.Trim();
            // A whitespace-only name just empties the text box.
            if (newCategoryName.Length == 0)
            {
                ui_tbxNewCategory.Text = "";
                return;
            }

            foreach(var item in _groupList)
            {
                // The check is an exact, case-sensitive comparison on GroupName against the clone.
                // That clone includes groups added earlier in this popup. The rows, by contrast,
                // show ValidName.
                if (item.GroupName == newCategoryName)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.PHB_CheckDuplicateGroupName, "", CalleVex.UI.Dialogs.MessageBoxOption.Ok);
                    return;
                }
            }

            ui_tbxNewCategory.Text = "";

            PhoneBookGroupItem groupItem = new PhoneBookGroupItem();
            groupItem.GroupName = newCategoryName;
            // The new ID is allocated from the clone, which already contains any earlier
            // additions.
            groupItem.RecordID = _groupList.AllocateNewRecordID();

            _groupList.Add(groupItem);
            _newGroupList.Add(groupItem);

            CategoryListItem listItem = new CategoryListItem();
            listItem.GroupName = newCategoryName;
            listItem.RecordID = groupItem.RecordID;
            // A newly added category starts checked, so OK includes it in the match list.
            listItem.Checked = true;
            _categoryList.Add(listItem);

            if (_matchList == null)
            {
                _matchList = new GroupMatchItems();
            }
        }
    }
}
