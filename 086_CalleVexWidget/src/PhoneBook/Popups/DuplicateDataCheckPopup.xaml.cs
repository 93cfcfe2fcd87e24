/*
 * Asks the user how to handle duplicate phonebook entries and returns the choice. Popup puts the
 * duplicate count into the alarm text and wraps the control in a MessageBoxFrame. It shows the
 * frame through WidgetEventAgent.PopupSubFrame, then reads DataProcessType. The OK and Cancel
 * handlers set that property and close the enclosing SubFrame.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.Widget.PhoneBook.Popups
{
    public partial class DuplicateDataCheckPopup : UserControl
    {
        /// <summary>
        /// None comes from Cancel; DoNothing comes from OK when neither radio button is checked.
        /// </summary>
        public enum ProcessType
        {
            None,
            AddNew,
            OverWrite,
            DoNothing
        }
        public ProcessType DataProcessType { get; set; }
        public DuplicateDataCheckPopup()
        {
            InitializeComponent();
        }

        public DuplicateDataCheckPopup(int number)
            : this()
        {
            this.ui_tbxAlarmContent.Text = string.Format(Res.PHB_AlarmDuplicateMember, number);
        }

        #region Event
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate (null) state is treated like
            // unchecked.
            if (this.ui_rbtAddNewItem.IsChecked == true)
            {
                this.DataProcessType = ProcessType.AddNew;
            }
            else if (this.ui_rbtOverWirteItem.IsChecked == true)
            {
                this.DataProcessType = ProcessType.OverWrite;
            }
            else
            {
                this.DataProcessType = ProcessType.DoNothing;
            }

            this.ClosePopupWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DataProcessType = ProcessType.None;
            this.ClosePopupWindow();
        }
        #endregion

        #region Method
        private void ClosePopupWindow()
        {
            // The control must sit inside a SubFrame in the visual tree, since the cast result is
            // used without a check.
            var win = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            win.Close();
        }

        public static ProcessType Popup(object owner, int duplicateNumber)
        {
            var popup = new DuplicateDataCheckPopup(duplicateNumber);
            var popupMessageBox = new MessageBoxFrame(popup, Res.PHB_OverlapNumberPopupTitle);
            WidgetEventAgent.PopupSubFrame(owner, popupMessageBox, true);
            // Read after PopupSubFrame returns; stays at the default None if no button handler has
            // run by then.
            return popup.DataProcessType;
        }
        #endregion
    }
}
