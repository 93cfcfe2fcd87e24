/*
 * Shows a popup for adding or editing one phonebook contact and returns the edited contact, its
 * group matches and any groups created on the way. The static Popup method builds a
 * PhonebookDetailViewModel and keeps it in a static field that the instance handlers also use. It
 * then fills the group checklist from the group list and the contact's existing matches, and hosts
 * the control in a MessageBoxFrame. While the popup is open, the check handlers keep the default
 * group exclusive of the others and rebuild the cloned MatchList, and the text handlers normalise
 * typed numbers. OK validates through the view model and closes; Cancel clears the item; Popup
 * then packs the view model's results into a Pb_PopupItem.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Collections.ObjectModel;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Widget.PhoneBook.ViewModel;
using CalleVex.Widget.PhonebookEditPopup;
using static CalleVex.UI.Dialogs.TypedMessagePanel;
using System.Windows.Media;

namespace CalleVex.Widget.PhoneBook.PhonebookEditPopup
{
    /// <summary>
    /// Interaction logic for PhonebookEditPopup.xaml
    /// </summary>
    public partial class PhonebookEditPopup : UserControl
    {
        /// <summary>
        /// Static, so it holds the view model of the most recent Popup call; the OK, Cancel,
        /// add-group and check handlers all read it rather than a per-instance field.
        /// </summary>
        private static PhonebookDetailViewModel _viewModel;

        /// <summary>
        /// One entry per group shown in the ui_cbbGroup checklist; its Checked flags are the
        /// working selection that the check handlers edit and MakeSelectedGroupListString
        /// summarises.
        /// </summary>
        private ObservableCollection<CategoryListItem> _categoryList = new ObservableCollection<CategoryListItem>();
        public ObservableCollection<CategoryListItem> CategoryList { get { return _categoryList; } }

        /// <summary>
        /// Working copy of the group matches, cloned from the caller's list in Popup so edits don't
        /// touch the caller's list until Popup copies it back to the view model after the frame is
        /// shown.
        /// </summary>
        private GroupMatchItems _MatchList;
        public GroupMatchItems MatchList { get { return _MatchList; } set { if (!ReferenceEquals(_MatchList, value)) _MatchList = value; } }

        private PhoneBookGroupItems _GroupList;
        public PhoneBookGroupItems GroupList { get { return _GroupList; } set { if (!ReferenceEquals(_GroupList, value)) _GroupList = value; } }

        /// <summary>
        /// 연락처를 수정한다.
        /// </summary>
        public static Pb_PopupItem Popup(object owner, string popuptitle, IDeviceProfile profile, PhonebookItem item, PhoneBookGroupItems groupList, GroupMatchItems matchList, ShortcutDatas shortcutData, int length, SyncAccountInfos syncAccountinifos, SyncAccountInfo curAccountInfo, ref MessageBoxFrame popup, bool isDevice, WMShortcutData wmData)
        {
            var dialog = new PhonebookEditPopup();

            // The view model owns validation and the edited Item; Popup reads isValidate, Item,
            // MatchList and NewGroupList from it after the frame call returns.
            _viewModel = new PhonebookDetailViewModel(profile, item, groupList, matchList, shortcutData, isDevice, wmData,
                                                      popuptitle);
            _viewModel.SetSyncAccountList( syncAccountinifos , curAccountInfo);
            dialog.DataContext = _viewModel;
            dialog.MatchList = matchList.Clone() as GroupMatchItems;
            dialog.GroupList = groupList;

            // DefaultIndex counts the loop position; Index remembers which entry to force-check
            // after the loop, with -1 meaning none.
            int DefaultIndex = -1;
            int Index = -1;
            // Example with item set, groups [Default, G1, G2] and a match (G1, item): Default sets
            // Index to 0, G1 is found and resets Index to -1, G2 stays unchecked, so only G1 ends
            // up checked. With no matches Index stays 0 and Default is checked.
            foreach (var group in groupList)
            {
                CategoryListItem groupData = new CategoryListItem();
                groupData.GroupName = group.GroupName;
                groupData.RecordID = group.RecordID;
                DefaultIndex++;
                // A null item means a new contact: Index is set to 0 so the first group in the
                // list gets checked.
                if (item != null)
                {
                    if (group.IsDefault == false)
                    {
                        //그룹에 속하지 않으면 defautItem을 아에 체크 하지 마라
                        if (matchList != null && matchList.Count > 0)
                        {
                            bool bfound = false;
                            foreach (var gmi in matchList)
                            {
                                // A match counts only when both the group and the contact record
                                // IDs agree, so matches for other contacts in the same list are
                                // ignored.
                                if (gmi.GROUP_ID == group.RecordID && gmi.PB_ID == item.RecordID)
                                {
                                    groupData.Checked = true;
                                    Index = -1;
                                    bfound = true;
                                    break;
                                }
                            }

                            if (bfound == false)
                                groupData.Checked = false;
                        }
                        else
                            groupData.Checked = false;
                    }
                    else
                    {
                        Index = DefaultIndex;
                        groupData.Checked = false;
                    }
                }
                else
                {
                    Index = 0;
                    groupData.Checked = false;
                }

                dialog.CategoryList.Add(groupData);
            }

            // Applied after the loop so the default group is checked only when no later matched
            // group has reset Index to -1.
            if (Index != -1)
            {
                dialog.CategoryList[Index].Checked = true;
            }

            dialog.ui_cbbGroup.ItemsSource = dialog.CategoryList;

            // The combo shows the first checked entry as its selected item; if nothing is checked
            // the selection is left unchanged.
            for (int i = 0; i < dialog.CategoryList.Count; i++)
            {
                if (dialog.CategoryList[i].Checked)
                {
                    dialog.ui_cbbGroup.SelectedIndex = i;
                    break;
                }
            }

            dialog.MakeSelectedGroupListString();

            string sTitle = "";
            if (item == null)
            {
                sTitle = Res.PHB_DetailPopupTitleAdd;
            }
            else
            {
                sTitle = Res.PHB_DetailPopupTitleEdit;
            }
            MessageBoxFrame messageBoxFrame = new MessageBoxFrame(dialog, sTitle);
            // Both the instance and the static PopupView get the same frame, so view-model code
            // can reach the open popup either way.
            _viewModel.View = messageBoxFrame;
            PhonebookDetailViewModel.PopupView = messageBoxFrame;
            popup = messageBoxFrame;

            // Height can be resized but width can't.
            popup.IsResizable = true;
            popup.IsHeightResizable = true;
            popup.IsWidthResizable = false;
            WidgetEventAgent.PopupSubFrame(owner, popup, true);

            // Clears the caller's ref variable once PopupSubFrame returns, so the caller no longer
            // holds the frame after this point.
            popup = null;

            // view가 닫히고 나서야 비로소 값이 정상적이라고 판단할 수 있다.
            _viewModel.MatchList = dialog.MatchList;
            Pb_PopupItem popItems = new Pb_PopupItem();

            // isValidate is true only when OK passed both validations; on Cancel or a failed check
            // pItem is returned as null.
            if (_viewModel.isValidate == true)
            {
                popItems.pItem = _viewModel.Item;
            }
            else
            {
                popItems.pItem = null;
            }
            popItems.matchList = _viewModel.MatchList;
            // NewGroupList is only created by the add-group button, so groupList is left unset
            // when no group was added.
            if (_viewModel.NewGroupList != null)
            {
                popItems.groupList = _viewModel.NewGroupList;
            }

            return popItems;
        }

        public PhonebookEditPopup()
        {
            InitializeComponent();

            // The Loaded handler removes itself on first run, so the frame's minimum height is set
            // once even if the control is loaded again.
            this.Loaded += PhonebookEditPopup_Loaded;
            ui_cbbGroup.DropDownClosed += new EventHandler(this.ui_cbbGroup_DropDownClosed);
        }

        private void PhonebookEditPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Assumes the control sits inside a DockPanel inside a Grid inside the
            // MessageBoxFrame; a different hosting layout makes one of these casts yield null and
            // the next access throws.
            MessageBoxFrame frame = ((this.Parent as DockPanel).Parent as Grid).Parent as MessageBoxFrame;
            this.Loaded -= PhonebookEditPopup_Loaded;
            frame.MinHeight = 300;
        }

        ~PhonebookEditPopup()
        {
            ui_cbbGroup.DropDownClosed -= new EventHandler(this.ui_cbbGroup_DropDownClosed);
        }

        public void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // isValidate is set before validation runs and cleared again if validation fails;
            // the Cancel path clears Item instead.
            _viewModel.isValidate = true;
            // Match items are built before validation so they reflect the current checklist
            // whether or not validation passes.
            _viewModel.BuildMatchItems();

            // Both checks must pass before the frame closes; the second is only evaluated when the
            // first succeeds.
            if (_viewModel.BuildValidItemList() && _viewModel.BuildValiteItemListEx())
                ClosePopupWindow();
            else
                _viewModel.isValidate = false;

            // The error type is checked after the close attempt, so a warning is only expected
            // when validation failed and left an error type set.
            if (_viewModel.PopupErrorType == PhonebookDetailViewModel.PopoupError.Tel)
            {
                WidgetEventAgent.MessageBoxPopup(this, MessageType.Warning, Res.PHB_AlertITelephone);
            }
            else if (_viewModel.PopupErrorType == PhonebookDetailViewModel.PopoupError.Email)
            {
                WidgetEventAgent.MessageBoxPopup(this, MessageType.Warning, Res.PHB_CheckWrongEmailFormat);

                // PopupErrorLine is the index of the bad email row; a negative value means no row
                // could be identified, so only the warning is shown.
                if (_viewModel.PopupErrorLine >= 0)
                {
                    // The list item container may not exist if that row isn't realised, in which
                    // case focus is not moved.
                    var se = ui_lbxEmail.ItemContainerGenerator.ContainerFromIndex(_viewModel.PopupErrorLine) as FrameworkElement;
                    if (se != null)
                    {
                        CalleVex.UI.Controls.LenTextBox tbxEmail = VisualTreeSearch.GetDescendantByType(se, typeof(CalleVex.UI.Controls.LenTextBox)) as CalleVex.UI.Controls.LenTextBox;
                        if (tbxEmail != null)
                        {
                            // The frame is selected first so that the text box focus lands in the
                            // active popup.
                            _viewModel.View.Select();
                            tbxEmail.Focus();
                        }
                    }
                }
            }
        }

        public void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing Item means Popup returns a null pItem even if isValidate was left true by
            // an earlier OK attempt.
            _viewModel.Item = null;
            ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            // Walks up the visual tree to the hosting SubFrame; closing it ends the popup and lets
            // Popup continue with the results.
            SubFrame w = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            w.Close();
        }

        /// <summary>
        /// Joins the names of the checked groups in list order with "; ", for example G1 and G2
        /// checked give "G1; G2"; with none checked the text box is emptied.
        /// </summary>
        public void MakeSelectedGroupListString()
        {
            string stringToShow = "";
            for (int i = 0; i < _categoryList.Count; i++)
            {
                if (_categoryList[i].Checked)
                {
                    if (stringToShow.Length != 0)
                    {
                        stringToShow += "; ";
                    }
                    stringToShow += _categoryList[i].GroupName;
                }
            }

            ui_tbxGroupPresent.Text = stringToShow;
        }



        private void ui_btnAddGroup_Click(object sender, RoutedEventArgs e)
        {
            PhoneBookGroupItem newGroupItem = null;

            // Devices that support photo groups get the image-capable add dialog; the others get
            // the plain name dialog with the name code page.
            if (_viewModel.IsSupportPhotoGroup)
            {
                newGroupItem = PhonebookAddGroupPopupWithImage.Show(this, _viewModel._rawgroupList, null, _viewModel.GroupMaxByte, _viewModel.IsSupportPhotoGroup, _viewModel.GroupIconPath);
            }
            else
            {
                newGroupItem = PhonebookEditGroupPopup.Show(this, _viewModel._rawgroupList, null, _viewModel.GroupMaxByte, _viewModel.GroupNameCodePage);
            }


            // A null result means the add dialog was cancelled, so nothing is added.
            if (newGroupItem == null)
                return;

            // 그룹 추가가 OK 되면
            newGroupItem.RecordID = _viewModel._rawgroupList.AllocateNewRecordID();

            if (_viewModel.NewGroupList == null)
            {
                _viewModel.NewGroupList = new PhoneBookGroupItems();
            }
            // Groups added here are collected in NewGroupList, which Popup hands back to the
            // caller as groupList.
            _viewModel.NewGroupList.Add(newGroupItem);

            CategoryListItem groupData = new CategoryListItem();
            groupData.GroupName = newGroupItem.GroupName;
            groupData.RecordID = newGroupItem.RecordID;

            // The new group is added unchecked, so it isn't matched to the contact until the user
            // checks it.
            _categoryList.Add(groupData);

            // Looks the new entry up by RecordID to make it the combo's visible selection.
            for (int i = 0; i < _categoryList.Count; i++)
            {
                if (_categoryList[i].RecordID == newGroupItem.RecordID)
                {
                    ui_cbbGroup.SelectedIndex = i;
                    break;
                }
            }

            // Raised so bindings re-read IsEnableGroupAddition now that a group has been added.
            _viewModel.OnPropertyChanged("IsEnableGroupAddition");
        }

        private void ui_chhCategory_Checked(object sender, RoutedEventArgs e)
        {
            // The checkbox event comes from inside a list item template, so the code climbs the
            // visual tree to the ListBoxItem to get the CategoryListItem it is bound to.
            DependencyObject dep = (DependencyObject)e.OriginalSource;
            while ((dep != null) && !(dep is ListBoxItem))
                dep = VisualTreeHelper.GetParent(dep);
            ListBoxItem item = (ListBoxItem)dep;
            if (item == null)
            {
                return;
            }
            CategoryListItem ci = item.DataContext as CategoryListItem;
            if (ci == null)
            {
                return;
            }

            if (MatchList == null)
            {
                MatchList = new GroupMatchItems();
            }

            // Checking the default group unchecks every other group; MatchList isn't cleared in
            // this branch.
            if (ci.GroupName == PhoneBookGroupItem.DefaultGroupName)
            {
                // 선택한 그룹이 default 그룹이고 checked
                // default 외 다른 것은 다 Unchecked로 만들어라
                foreach (var cg in _categoryList)
                {
                    if (cg.GroupName != PhoneBookGroupItem.DefaultGroupName)
                    {
                        cg.Checked = false;
                    }
                }
            }
            else
            {
                // Counts non-default entries whose Checked flag is set, which is compared against
                // MultiGroupLimit below.
                int checedgroupcount = 0;
                // 선택한 그룹이 default 그룹이 아님
                // default  체크 해제 해라
                foreach (var cg in _categoryList)
                {
                    if (cg.GroupName == PhoneBookGroupItem.DefaultGroupName)
                    {
                        cg.Checked = false;
                    }
                    else
                    {
                        // default 그룹이 아니므로 
                        // 체크 되었는지를 본다.
                        if (cg.Checked == true)
                        {
                            checedgroupcount++;
                        }
                    }
                }

                // The group-count limit is enforced only under the DOMESTIC template; other
                // templates accept any number of checked groups.
                if (_viewModel.GUITEMPLATE != null && _viewModel.GUITEMPLATE == "DOMESTIC")
                {
                    // Example with MultiGroupLimit 2: checking a third group gives a count of 3,
                    // which is over the limit, so the warning names 3 groups and the check is
                    // undone.
                    if (checedgroupcount > _viewModel.MultiGroupLimit)
                    {
                        string oversize = string.Format("선택한 장치는 {0}개 이상의 그룹을 지원하지 않습니다", _viewModel.MultiGroupLimit + 1);

                        WidgetEventAgent.MessageBoxPopup(this, MessageType.Warning, oversize);
                        // limit 이상의 경우 선택을 끊고 원래 선택된 내용을 보여주고 끝낸다.
                        int NewIndex = 0;
                        // Unchecks the entry just clicked; NewIndex ends as the last checked entry
                        // that comes before it in the list, or 0 if there is none.
                        for (int i = 0; i < _categoryList.Count; i++)
                        {
                            if (_categoryList[i].GroupName == ci.GroupName)
                            {
                                _categoryList[i].Checked = false; // 선택 푼다.
                                break;
                            }

                            if (_categoryList[i].Checked == true)
                                NewIndex = i;
                        }

                        ui_cbbGroup.SelectedIndex = NewIndex;
                    }
                    else
                    {
                        // MatchList is rebuilt from scratch with one entry per checked non-default
                        // group; only GROUP_ID is filled in here.
                        MatchList.Clear();

                        foreach (var cg in _categoryList)
                        {
                            if (cg.GroupName != PhoneBookGroupItem.DefaultGroupName && cg.Checked)
                            {
                                GroupMacthItem gmi = new GroupMacthItem();
                                gmi.GROUP_ID = cg.RecordID;
                                MatchList.Add(gmi);
                            }
                        }
                    }
                }
                else
                {
                    MatchList.Clear();

                    foreach (var cg in _categoryList)
                    {
                        if (cg.GroupName != PhoneBookGroupItem.DefaultGroupName && cg.Checked)
                        {
                            GroupMacthItem gmi = new GroupMacthItem();
                            gmi.GROUP_ID = cg.RecordID;
                            MatchList.Add(gmi);
                        }
                    }
                }
            }

            // Refresh makes the combo redraw entries whose Checked flags were changed in code.
            ui_cbbGroup.Items.Refresh();
            MakeSelectedGroupListString();
        }


        private void ui_chhCategory_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same tree walk as the Checked handler to find the bound CategoryListItem.
            DependencyObject dep = (DependencyObject)e.OriginalSource;
            while ((dep != null) && !(dep is ListBoxItem))
                dep = VisualTreeHelper.GetParent(dep);
            ListBoxItem item = (ListBoxItem)dep;
            if (item == null)
            {
                return;
            }

            CategoryListItem ci = item.DataContext as CategoryListItem;
            if (ci == null)
            {
                return;
            }

            // Holds the index of the default-named entry, found during the loop; it stays 0 if
            // there is none.
            int default_index = 0;
            // Primary보다 무조건 낮을 수 없다.
            // 선택한 Category가 기본 그룹이면 해제 불가능.
            for (int i = 0; i < _categoryList.Count; i++)
            {
                if (_categoryList[i].GroupName != PhoneBookGroupItem.DefaultGroupName)
                {
                    if (_categoryList[i].GroupName == ci.GroupName)
                    {
                        // 선택한 그룹이면 match 정보를 지워 준다.
                        _categoryList[i].Checked = false;

                        // Only the first match with this group's RecordID is removed; the loop
                        // breaks right after Remove, before the enumeration goes on.
                        if (MatchList != null && MatchList.Count > 0)
                        {
                            foreach (var gmi in MatchList)
                            {
                                if (gmi.GROUP_ID == _categoryList[i].RecordID)
                                {
                                    MatchList.Remove(gmi);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    default_index = i;
                }
            }

            // When no group matches remain and nothing in the list is still checked, the default
            // group is re-checked, so the contact is never left with no group.
            if (MatchList == null || MatchList.Count == 0)
            {
                // 연락처가 그룹에 없다.
                // 보고 있는 그룹 콤보의 내용이 모두 체크 해제가 되었는지 확인한다.
                bool hasChecked = false;
                for (int i = 0; i < _categoryList.Count; i++)
                {
                    if (_categoryList[i].Checked == true)
                    {
                        hasChecked = true;
                        break;
                    }
                }
                if (hasChecked == false)
                {
                    // 그룹이 전부 체크가 되지 않는다.
                    // 따라서
                    _categoryList[default_index].Checked = true;
                }

                ui_cbbGroup.Items.Refresh();
                ui_cbbGroup.SelectedIndex = default_index;
            }

            MakeSelectedGroupListString();
        }

        /// <summary>
        /// After the drop-down closes the combo shows the first checked entry, or the first entry
        /// when none is checked.
        /// </summary>
        private void ui_cbbGroup_DropDownClosed(object sender, EventArgs e)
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

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Normalises a telephone number as it is typed: w and p become W and P, and a '+' is kept
        /// only at position 0.
        /// </summary>
        private void ui_tbxTelNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            var target = e.Source as CalleVex.UI.Controls.LenTextBox;

            if (target != null)
            {
                string tbxText = (e.Source as CalleVex.UI.Controls.LenTextBox).Text;
                string filteredText = "";

                if (tbxText.Contains("w"))
                {
                    tbxText = tbxText.Replace("w", "W");
                }

                if (tbxText.Contains("p"))
                {
                    tbxText = tbxText.Replace("p", "P");
                }

                if (tbxText.Contains("+"))
                {
                    // IndexOf searches from position 1, so a leading '+' is kept and only the
                    // first later '+' is removed per change; for example "+1+2" becomes "+12".
                    if (tbxText.Length > 1 && tbxText.IndexOf("+", 1) > 0)
                    {
                        tbxText = tbxText.Remove(tbxText.IndexOf("+", 1), 1);
                    }
                }
                filteredText = tbxText;

                TextBox tbx = e.Source as TextBox;
                if (tbx == null)
                {
                    return;
                }
                // The text is only rewritten when filtering changed it; when the rewrite raises
                // TextChanged again, the text already matches and the handler does nothing.
                if (tbx.Text != filteredText)
                {
                    int selectionStart = tbx.SelectionStart;
                    int selectionLength = tbx.SelectionLength;

                    // The change block makes the clear and re-append one edit; the selection is
                    // saved beforehand and restored afterwards so the caret doesn't jump to the
                    // end.
                    using (tbx.DeclareChangeBlock())
                    {
                        tbx.Clear();
                        tbx.AppendText(filteredText);
                    }
                    tbx.SelectionStart = selectionStart;
                    tbx.SelectionLength = selectionLength;
                }
            }
        }

        private void ui_tbxPostNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            var target = e.Source as CalleVex.UI.Controls.LenTextBox;
        }
        /// <summary>
        /// Filters the number character by character: a '+' is kept only at position 0, characters
        /// rejected by CheckValidTelChars are dropped with an error tooltip, and p or w are
        /// upper-cased.
        /// </summary>
        private void ui_tbxGovermentNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            var target = e.Source as CalleVex.UI.Controls.LenTextBox;
            if (target == null)
            {
                return;
            }

            string tbxText = (e.Source as CalleVex.UI.Controls.LenTextBox).Text;
            string filteredText = "";
            if (tbxText.Length > 0)
            {
                int index = 0;
                char ch;
                foreach (char currentChar in tbxText)
                {
                    // A '+' after the first character is skipped silently, without the error
                    // tooltip shown for other invalid characters.
                    if ((index != 0) && (currentChar == '+'))
                    {
                        index++;
                        continue;
                    }
                    // The Key argument is fixed as Key.A, so the check is made on currentChar
                    // against DefaultValidTelChars.
                    if (!PhonebookItem.CheckValidTelChars(PhonebookItem.DefaultValidTelChars, false, Key.A, currentChar))
                    {
                        string toolTipText = string.Format(Res.PHB_PEP_FILTERERROR_MSG, currentChar);
                        // The tooltip goes on the sender cast to LenTextBox; the static ToolTip is
                        // cleared so only the timed error tip remains.
                        LenTextBox ltb = sender as LenTextBox;
                        ltb.ErrorToolTipDispatcherTimer(toolTipText);
                        ltb.ToolTip = null;
                        index++;
                        continue;
                    }

                    // upper case로 만들어 추가
                    if (currentChar == 'p')
                    {
                        ch = 'P';
                    }
                    else if (currentChar == 'w')
                    {
                        ch = 'W';
                    }
                    else
                    {
                        ch = currentChar;
                    }
                    filteredText += ch.ToString();
                    index++;

                }
            }

            // Empty input leaves filteredText empty, which equals the text, so nothing is
            // rewritten.
            TextBox tbx = e.Source as TextBox;
            if (tbx == null)
            {
                return;
            }
            if (tbx.Text != filteredText)
            {
                int selectionStart = tbx.SelectionStart;
                int selectionLength = tbx.SelectionLength;

                using (tbx.DeclareChangeBlock())
                {
                    tbx.Clear();
                    tbx.AppendText(filteredText);
                }
                tbx.SelectionStart = selectionStart;
                tbx.SelectionLength = selectionLength;

            }
        }
        private void ui_btnDateData1_Click(object sender, RoutedEventArgs e)
        {
            // The focus handler is detached while SetDateTime runs and attached again afterwards,
            // so focus changes made during the date update don't reach it.
            ui_tbxDateData1.RemoveFocusHandler();

            if (ui_tbxDateData1.LuniDate != null && ui_tbxDateData1.Text != null && !ui_tbxDateData1.LuniDate.Equals(ui_tbxDateData1.Text))
            {
                ui_tbxDateData1.SetDateTime();
            }
            else if (ui_tbxDateData1.SunnyDate != null && ui_tbxDateData1.Text != null && !ui_tbxDateData1.SunnyDate.Equals(ui_tbxDateData1.Text))
            {
                ui_tbxDateData1.SetDateTime();
            }
            else
            {
                ui_tbxDateData1.SetDateTime();
            }

            ui_tbxDateData1.AddFocusHandler();
        }

        private void ui_btnDateData2_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the first date button: the focus handler is detached around
            // SetDateTime for the anniversary field.
            this.ui_tbxAnniversaryData.RemoveFocusHandler();

            if (ui_tbxAnniversaryData.LuniDate != null && ui_tbxAnniversaryData.Text != null && !ui_tbxAnniversaryData.LuniDate.Equals(ui_tbxAnniversaryData.Text))
            {
                this.ui_tbxAnniversaryData.SetDateTime();
            }
            else if (ui_tbxAnniversaryData.SunnyDate != null && ui_tbxAnniversaryData.Text != null && !ui_tbxAnniversaryData.SunnyDate.Equals(ui_tbxAnniversaryData.Text))
            {
                this.ui_tbxAnniversaryData.SetDateTime();
            }
            else
            {
                this.ui_tbxAnniversaryData.SetDateTime();
            }
            this.ui_tbxAnniversaryData.AddFocusHandler();
        }

    }
}
