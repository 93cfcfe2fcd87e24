/*
 * Shows a modal-style dialog to create a phone book group or rename one, and reports the outcome
 * through `TargetItem`. `Show` builds the popup, gives it the existing groups for duplicate
 * checks, and picks the title based on whether an item was passed. It wraps the popup in a
 * `MessageBoxFrame` and returns `TargetItem`. OK validates the trimmed name, fills or creates the
 * item, and marks the choice as confirmed. Cancel, or any unload without that confirmation, clears
 * `TargetItem`, so the caller receives null.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using System;

using CalleVex.UI;
using System.Windows.Threading;

namespace CalleVex.Widget.PhonebookEditPopup
{
    /// <summary>
    /// PhonebookAddGroupPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhonebookEditGroupPopup : UserControl
    {
        /// <summary>
        /// Set only by a successful OK. The unload handler uses it to tell a confirmed close apart
        /// from any other close.
        /// </summary>
        bool bSelected = false; 

        public PhonebookEditGroupPopup()
        {
            this.InitializeComponent();
            this.Unloaded += PhonebookEditGroupPopup_Unloaded;
        }

        /// <summary>
        /// Renaming works on a `Clone()` of the passed item rather than on the item itself. A
        /// length of 0 means no byte limit is set. Otherwise `codePage` must parse as an integer
        /// for `Convert.ToInt32`.
        /// </summary>
        public PhonebookEditGroupPopup(PhoneBookGroupItem groupitem, int length, string codePage)
            :this()
        {
            if (groupitem != null)
            {
                this.ui_tbxGroup.Text = groupitem.GroupName;
                this.ui_tbxGroup.SelectAll();
                this.TargetItem = (PhoneBookGroupItem)groupitem.Clone();
            }

            if (length != 0)
            {
                this.ui_tbxGroup.MaxBytes = length;
                this.ui_tbxGroup.CodePage = Convert.ToInt32(codePage);
            }

            this.Loaded += PhonebookEditGroupPopup_Loaded;
        }

        void PhonebookEditGroupPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is deferred to `ContextIdle`, so it runs after pending layout and rendering
            // work on the dispatcher.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)delegate
            {
                ((FrameworkElement)this.ui_tbxGroup).Focus();
            });
        }

        void PhonebookEditGroupPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears the result on every close that did not pass through a successful OK, for
            // example when the frame is closed by other means.
            if (bSelected == false)
            {
                TargetItem = null;
            }
        }

        public PhoneBookGroupItem TargetItem
        {
            get;
            set;
        }

        /// <summary>
        /// Empty until `SetGroupList` is called, so without it no name counts as a duplicate.
        /// </summary>
        PhoneBookGroupItems _groupList = new PhoneBookGroupItems();

        #region EVENT

        public void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Leading and trailing spaces are dropped before validation and storage. A name of
            // only spaces therefore counts as empty.
            string fullName = ((string)this.ui_tbxGroup.Text).Trim();

            if (fullName.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.PHB_InsertGroupName, string.Empty, MessageBoxOption.OK);
                return;
            }

            // When the name fails a check, the message is shown and the popup stays open.
            if (IsNameDuplicated(fullName) == true)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.PHB_CheckDuplicateGroupName, string.Empty, MessageBoxOption.OK);
                return;
            }

            // Null here means create mode: a new item is made. In rename mode the clone is flagged
            // as changed instead.
            if (this.TargetItem == null)
            {
                this.TargetItem = new PhoneBookGroupItem();
            }
            else
            {
                this.TargetItem.bItemChanged = true;
            }

            this.TargetItem.GroupName = fullName;

            bSelected = true;
            ClosePopupWindow();
        }

        private bool IsNameDuplicated(string groupName)
        {
            // Uses exact, case-sensitive `==`. Keeping a group's current name counts as a
            // duplicate when the list holds that group.
            for (int i = 0; i < _groupList.Count; i++)
            {
                if (_groupList[i].GroupName == groupName)
                {
                    return true;
                }
            }
            return false; 
        }

        public void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            TargetItem = null;
            ClosePopupWindow();
        }

        public void SetGroupList(PhoneBookGroupItems list)
        {
            _groupList = list;
        }

        #endregion EVENT
        private void ClosePopupWindow()
        {
            // Closes the nearest `SubFrame` ancestor in the visual tree. That close unloads the
            // popup and triggers the unload handler.
            SubFrame sf = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            sf.Close();
        }

        /// <summary>
        /// A null `groupitem` selects the new-group title and create mode. Any other value selects
        /// rename. The returned item is null if the user cancelled.
        /// </summary>
        public static PhoneBookGroupItem Show(object owner, PhoneBookGroupItems groupList, PhoneBookGroupItem groupitem, int length, string codePage)
        {
            PhonebookEditGroupPopup popup = new PhonebookEditGroupPopup(groupitem, length, codePage);
            popup.SetGroupList(groupList);

            string title = null;
            if (groupitem == null)
            {
                title = Res.PHB_NewGroup;
            }
            else
            {
                title = Res.PHB_RenameGroup;
            }
            MessageBoxFrame messageFrame = new MessageBoxFrame(popup, title);
            WidgetEventAgent.PopupSubFrame(owner, messageFrame, true);

            return popup.TargetItem;
        }
    }
}
