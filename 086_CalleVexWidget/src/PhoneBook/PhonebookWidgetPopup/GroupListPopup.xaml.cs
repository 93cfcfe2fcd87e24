/*
 * Shows an editable list of phonebook groups in a popup and records every add, edit and delete the
 * user makes. Changes are applied straight to the caller's group collection and are also logged in
 * GLRValue's AddList, UpdateList and DeleteList. Each edit first keeps a clone of the group as it
 * was before it was first edited, and Cancel uses those clones, plus a clone of the whole list
 * taken at construction, to put the collection back. The static Popup method builds the control,
 * hosts it in a MessageBoxFrame sub-frame, and then returns GLRValue, which Cancel sets to null.
 */
namespace CalleVex.Widget.PhoneBook.PhonebookWidgetPopup
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;

    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Events;
    using CalleVex.Widget.PhonebookEditPopup;
    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Widget.PhoneBook;
    using CalleVex.UI.Dialogs;
    using CalleVex.Services.DeviceDataServiceImpl.Phonebook;
    public partial class GroupListPopup : UserControl
    {
        /// <summary>
        /// Pending changes for the caller: new groups in AddList, edited existing groups in
        /// UpdateList and removed groups in DeleteList. Cancel sets it to null.
        /// </summary>
        public GroupListReturnValue GLRValue { get; set; }

        /// <summary>
        /// The collection bound to the list box. When the caller passes a list, this is that same
        /// instance.
        /// </summary>
        private PhoneBookGroupItems _groupList = new PhoneBookGroupItems();
        /// <summary>
        /// Clones of groups taken before their first edit in this session, so Cancel can swap the
        /// edited items back out.
        /// </summary>
        private PhoneBookGroupItems _backupUpdateGroupList = new PhoneBookGroupItems();
        /// <summary>
        /// Clone of the caller's list taken at construction. It stays empty when no list is passed,
        /// so Cancel then leaves an empty list.
        /// </summary>
        private PhoneBookGroupItems _originalGroupList = new PhoneBookGroupItems();
        /// <summary>
        /// -1 means no limit on the number of groups. It is only replaced when a profile is given.
        /// </summary>
        private int _groupMaxNumber = -1;
        /// <summary>
        /// Byte limit passed to the edit popups. It stays 0 when the profile gives no byte limit.
        /// </summary>
        private int _groupNameMaxLength = 0;
        private bool _supportGroupImage = false;
        private string _iconFilePath = "";

        private string _groupNameCodePage = string.Empty;

        private SyncAccountInfo _currentSyncAccount;

        public GroupListPopup()
        {
            this.InitializeComponent();
            this.ui_btnAddGroup.ToolTip = Res.PHB_NewGroup;
        }

        public GroupListPopup(PhoneBookGroupItems grouplist, PhonebookProfile profile, bool supportGroupImage, string iconfilepath, int twoPhoneModeGroupLeastNumber, SyncAccountInfo currentSyncAccount)
            : this()
        {
            int maxCodeLength = 0;
            _currentSyncAccount = currentSyncAccount;

            if (profile == null)
            {
                maxCodeLength = 0;
                _iconFilePath = iconfilepath;
            }
            else
            {
                // Example: GroupMaxCount 10 and twoPhoneModeGroupLeastNumber 2 give a limit of 8,
                // so the add button is disabled once 8 groups are listed.
                _groupMaxNumber = profile.GroupMaxCount - twoPhoneModeGroupLeastNumber;
                maxCodeLength = profile.GroupMaxByte;
                _supportGroupImage = profile.IsSupportPhotoGroup;
                _iconFilePath = profile.GroupIconPath;
                this._groupNameCodePage = profile.GroupNameCodePage;
            }

            // The byte limit and code page are set only when the profile gives a non-zero
            // GroupMaxByte. The profile's code page string must convert to an integer, or
            // Convert.ToInt32 throws.
            if (maxCodeLength != 0)
            {
                this.ui_tbxNewGroup.MaxBytes = maxCodeLength;
                this.ui_tbxNewGroup.CodePage = System.Convert.ToInt32(profile.GroupNameCodePage);
                this._groupNameMaxLength = maxCodeLength;
            }

            this.GLRValue = new GroupListReturnValue();

            if (grouplist != null)
            {
                // The caller's collection is used as it is, not copied. Adds, edits and deletes
                // therefore change the caller's list directly, which is why Cancel has to put the
                // original items back.
                _groupList = grouplist;
                this._originalGroupList = (PhoneBookGroupItems)grouplist.Clone();
            }
            else
            {
                _groupList = new PhoneBookGroupItems();
            }

            this.ui_lbxGroup.ItemsSource = _groupList;

            // Sets the add button's enabled state for the starting group count.
            CheckGroupMaxItem();
   
            Loaded += new RoutedEventHandler(GroupListPopup_Loaded);
        }

        void GroupListPopup_Loaded(object sender, RoutedEventArgs e)
        {
            SetFocusInput setFocusDelegate = new SetFocusInput(SetFocusGroupInput);
            // Focus is deferred until the dispatcher reaches ContextIdle, after pending layout and
            // render work, so the input box exists on screen when it is focused.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, setFocusDelegate);
        }

        private delegate void SetFocusInput();
        void SetFocusGroupInput()
        {
            this.ui_tbxNewGroup.Focus();
        }

        public void ui_btnAddGroup_Click(object sender, RoutedEventArgs e)
        {
            // The name is trimmed before both checks. Example: "  Work " is stored as "Work". If
            // "Work" already exists it is rejected, while "work" is accepted because the
            // comparison is case-sensitive.
            string checkNullGroupName = this.ui_tbxNewGroup.Text;
            checkNullGroupName = checkNullGroupName.Trim();
            if (checkNullGroupName.Length == 0)
            {
                // Clears whitespace-only input so the box is empty after the message.
                this.ui_tbxNewGroup.Text = null;
                WidgetEventAgent.MessageBoxPopup(
                    this, 
                    Res.PHB_InsertGroupName,
                    "", 
                    MessageBoxOption.CloseOnly);
                return;
            }

            foreach (PhoneBookGroupItem group in this._groupList)
            {
                if (group.GroupName == checkNullGroupName)
                {
                    WidgetEventAgent.MessageBoxPopup(
                        this, 
                        Res.PHB_CheckDuplicateGroupName, 
                        "", 
                        MessageBoxOption.CloseOnly);
                    return;
                }
            }
            this.ui_tbxNewGroup.Text = null;

            PhoneBookGroupItem newGroup = new PhoneBookGroupItem();
            newGroup.GroupName = checkNullGroupName;
            // The list assigns the record ID. Later edits and deletes find this group in the
            // change lists by that ID.
            newGroup.RecordID = this._groupList.AllocateNewRecordID();

            if (null != _currentSyncAccount)
            {
                newGroup.SyncAccountName = _currentSyncAccount.Name;
            }
            this._groupList.Add(newGroup);
            // Logged only in AddList. A later edit replaces this entry rather than adding one to
            // UpdateList.
            this.GLRValue.AddList.Add(newGroup);

            // The list is re-sorted after the add, so the new group is then found by record ID,
            // not by position, to select and scroll to it.
            this._groupList.Sort(true);
            MoveSelectedGroupItem(newGroup.RecordID);
            CheckGroupMaxItem();
        }

        public void ui_btnEditGroup_Click(object sender, RoutedEventArgs e)
        {
            // The button sits inside the item template, so the code walks up the visual tree to
            // the containing ListBoxItem and uses its data context as the clicked group.
            DependencyObject source = (DependencyObject)e.OriginalSource;
            while (source != null && !(source is ListBoxItem))
            {
                source = VisualTreeHelper.GetParent(source);
            }

            ListBoxItem clickItem = (ListBoxItem)source;
            PhoneBookGroupItem group = clickItem.DataContext as PhoneBookGroupItem;
            if (group == null)
            {
                return;
            }

            this.ui_lbxGroup.Items.Refresh();

            //// editing of default group is not allowed.
            if (group.IsDefault || group.IsReadOnly)
            {
                WidgetEventAgent.MessageBoxPopup(
                    this, 
                    Res.PHB_AlertEditDefaultGroupName);
                return;
            }

            // 비밀그룹 편집 금지 
            if (group.IsLock)
            {
                WidgetEventAgent.MessageBoxPopup(this, "비밀그룹은 편집할수 없습니다");
                return;
            }

            PhoneBookGroupItem editedGroup;
            // The profile's photo-group flag decides which edit popup opens. A null result from
            // either popup means the edit was dismissed and nothing changes.
            if (this._supportGroupImage)
            {
                editedGroup = PhonebookAddGroupPopupWithImage.Show(
                    PhoneBookWidget.GetMainView(),
                    this._groupList, 
                    group, 
                    this._groupNameMaxLength, 
                    this._supportGroupImage, 
                    this._iconFilePath);
            }
            else
            {
                editedGroup = PhonebookEditGroupPopup.Show(this, this._groupList, group, this._groupNameMaxLength, this._groupNameCodePage);
            }

            if (editedGroup == null)
            {
                return;
            }

            int targetRecordID = 0;
            for (int i = 0; i < this._groupList.Count; i++)
            {
                if (this._groupList[i].RecordID == group.RecordID)
                {
                    // Called before the item is replaced, so the pre-edit group at index i is the
                    // one cloned as the Cancel backup.
                    this.MakeUpdateGroupList(editedGroup, this._groupList[i]);
                    this._groupList[i] = editedGroup;
                    targetRecordID = group.RecordID;
                    break;
                }
            }

            this._groupList.Sort(true);
            this.ui_lbxGroup.Items.Refresh();
            // targetRecordID stays 0 if no list entry matched the edited group's record ID.
            MoveSelectedGroupItem(targetRecordID);
        }

        /// <summary>
        /// Logs an edited group. A group added in this session stays in AddList with its edited
        /// values, and a group already in UpdateList is replaced there. Only the first edit of an
        /// existing group reaches the append below, so only its pre-edit state is backed up.
        /// </summary>
        private void MakeUpdateGroupList(PhoneBookGroupItem updateGroup, PhoneBookGroupItem originalGroup)
        {
            int i = 0;
            for (i = 0; i < this.GLRValue.AddList.Count; i++)
            {
                if (this.GLRValue.AddList[i].RecordID == updateGroup.RecordID)
                {
                    this.GLRValue.AddList[i] = updateGroup;
                    return;
                }
            }
            for (i = 0; i < this.GLRValue.UpdateList.Count; i++)
            {
                if (this.GLRValue.UpdateList[i].RecordID == updateGroup.RecordID)
                {
                    this.GLRValue.UpdateList[i] = updateGroup;
                    return;
                }
            }

            this.GLRValue.UpdateList.Add(updateGroup);

            PhoneBookGroupItem backupGroup = (PhoneBookGroupItem)originalGroup.Clone();
            //// let this group item not to do the grey background color display
            //// otherwise the ui looks changed strangely
            backupGroup.bItemChanged = false;
            this._backupUpdateGroupList.Add(backupGroup);
        }

        /// <summary>
        /// Selects and focuses the list entry with the given record ID. Negative IDs are ignored.
        /// If no entry matches, index stays 0 and the first entry is used.
        /// </summary>
        private void MoveSelectedGroupItem(int ID)
        {
            if (ID < 0)
            {
                return;
            }
            int index = 0;

            int i;
            for (i = 0; i < this._groupList.Count; i++)
            {
                if (this._groupList[i].RecordID == ID)
                {
                    index = i;
                    break;
                }
            }

            // The refresh and UpdateLayout make sure the item container exists after
            // ScrollIntoView, so ContainerFromIndex can return it for focusing.
            this.ui_lbxGroup.Items.Refresh();
            this.ui_lbxGroup.ScrollIntoView(this._groupList[index]);
            this.ui_lbxGroup.UpdateLayout();
            ListBoxItem listItem = this.ui_lbxGroup.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem;
            if (listItem != null)
            {
                listItem.Focus();
            }
        }

        public void ui_btnDelGroup_Click(object sender, RoutedEventArgs e)
        {
            DependencyObject source = (DependencyObject)e.OriginalSource;
            while (source != null && !(source is ListBoxItem))
            {
                source = VisualTreeHelper.GetParent(source);
            }

            ListBoxItem clickItem = (ListBoxItem)source;
            PhoneBookGroupItem group = clickItem.DataContext as PhoneBookGroupItem;
            if (group == null)
            {
                return;
            }

            this.ui_lbxGroup.Items.Refresh();

            //// deletion of default group is not allowed.
            if (group.IsDefault || group.IsReadOnly)
            {
                WidgetEventAgent.MessageBoxPopup(
                    this, 
                    Res.PHB_AlertDefaultGroupDeletion);
                return;
            }

            // 비밀그룹은 삭제불가
            if (group.IsLock)
            {
                WidgetEventAgent.MessageBoxPopup(this, "비밀그룹은 삭제할수 없습니다");
                return;
            }

            //// delete
            if (group.memberNumber == 0)
            {
                this._groupList.Remove(group);
                group.DeleteType = false;
                DiscardPendingChange(group);
                this.GLRValue.DeleteList.Add(group);

                this.ui_lbxGroup.Items.Refresh();
                CheckGroupMaxItem();
                return;
            }

            List<string> listOptions = new List<string>();
            listOptions.Add(Res.PHB_DeleteGroupMoveMembers);
            listOptions.Add(Res.PHB_DeleteGroupNMembers);

            string message = string.Format(Res.PHB_AskDeleteGroup, group.GroupName);
            PimsListPopup popup = new PimsListPopup(
                listOptions, 
                Res.CMN_Delete_Group, 
                message, 
                PimsListCtrlStyleType.Text_Icon,
                true,
                Visibility.Collapsed,
                true);
            // The returned value is the chosen option's index, or -1 when the popup is dismissed,
            // in which case the group stays.
            int choosen_op = popup.Popup(this);
            if (choosen_op != -1)
            {
                this._groupList.Remove(group);
                //// "0" delete both group and members
                //// "1" is move the members to Default group first then delete the group
                if (choosen_op == 0)
                {
                    group.DeleteType = false;
                }
                else
                {
                    group.DeleteType = true;
                }

                // A group added in this session is dropped from AddList, but it is still added to
                // DeleteList.
                DiscardPendingChange(group);
                this.GLRValue.DeleteList.Add(group);

                this.ui_lbxGroup.Items.Refresh();
                CheckGroupMaxItem();
            }
        }

        /// <summary>
        /// Removes the group's entry from AddList, or else from UpdateList, matching by record ID.
        /// Each loop breaks right after its Remove, so the collection is not enumerated again after
        /// it changes.
        /// </summary>
        private void DiscardPendingChange(PhoneBookGroupItem group)
        {
            // if this group is the AddedList item, discard it
            bool bExist = false;
            foreach (PhoneBookGroupItem tempGroup in this.GLRValue.AddList)
            {
                if (tempGroup.RecordID == group.RecordID)
                {
                    this.GLRValue.AddList.Remove(tempGroup);
                    bExist = true;
                    break;
                }
            }

            // if this group is the updatedList item, discard it
            if (!bExist)
            {
                foreach (PhoneBookGroupItem tempGroup in this.GLRValue.UpdateList)
                {
                    if (tempGroup.RecordID == group.RecordID)
                    {
                        this.GLRValue.UpdateList.Remove(tempGroup);
                        bExist = true;
                        break;
                    }
                }
            }
        }

        private void CheckGroupMaxItem()
        {
            // Example: with a limit of 8, the add button is disabled at 8 or more groups and
            // enabled again after a delete brings the count to 7.
            if (_groupMaxNumber != -1 && _groupMaxNumber <= _groupList.Count)
            {
                this.ui_btnAddGroup.IsEnabled = false;
            }
            else
            {
                this.ui_btnAddGroup.IsEnabled = true;
            }
        }

        public void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // GLRValue is left as it is, so the caller gets the recorded changes.
            ClosePopupWindow();
        }

        public void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            //// recover the old records, because for further use
            //// this record is a pick-by-reference object
            this._groupList.Clear();
            foreach (PhoneBookGroupItem originalGroup in this._originalGroupList)
            {
                this._groupList.Add(originalGroup);
            }

            // Replaces each edited group with its pre-edit clone, matching by record ID.
            if (this._backupUpdateGroupList.Count > 0)
            {
                foreach (PhoneBookGroupItem group in this._backupUpdateGroupList)
                {
                    for (int i = 0; i < this._groupList.Count; i++)
                    {
                        if (group.RecordID == this._groupList[i].RecordID)
                        {
                            this._groupList[i] = group;
                            break;
                        }
                    }
                }
            }

            this.GLRValue = null;

            ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            // Finds the nearest SubFrame ancestor that hosts this control and closes it. Both OK
            // and Cancel close the popup this way.
            SubFrame subFrm = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            subFrm.Close();
        }

        public static GroupListReturnValue Popup(object owner, PhoneBookGroupItems groupList, PhonebookProfile profile, bool supportGroupImage, string iconFilePath, int twoPhoneModeGroupLeastNumber, SyncAccountInfo currentSyncAccount)
        {
            GroupListPopup listPopup = new GroupListPopup(groupList, profile, supportGroupImage, iconFilePath, twoPhoneModeGroupLeastNumber, currentSyncAccount);
            // PopupSubFrame receives true, and GLRValue is read after it returns. A cancelled
            // popup therefore yields null, and OK yields the change lists.
            MessageBoxFrame msgFrm = new MessageBoxFrame(listPopup, Res.PHB_GroupAddnEdit);
            WidgetEventAgent.PopupSubFrame(owner, msgFrm, true);
            return listPopup.GLRValue;
        }
    }
}
