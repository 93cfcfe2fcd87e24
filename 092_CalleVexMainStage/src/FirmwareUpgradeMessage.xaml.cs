/*
 * Dialog shown before a firmware upgrade that records the user's choice in state, for the caller
 * to read after it closes. Choosing upgrade with the phonebook backup box checked sets state to
 * Save and raises a full-popup phonebook backup widget event for the stored device connection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.MainStage
{
    /// <summary>
    /// Interaction logic for FirmwareUpgradeMessage.xaml
    /// </summary>
    public partial class FirmwareUpgradeMessage : Window
    {
        /// <summary>
        /// Stays at its default, Save, if the window closes any way other than through the two
        /// buttons.
        /// </summary>
        public PhonebookBackupState state;

        IDeviceConnection _deviceConnection;

        public FirmwareUpgradeMessage()
        {
            InitializeComponent();

            // Moving the mouse with the left button held drags the window from any point inside
            // it.
            this.MouseMove += FirmwareUpgradeMessage_MouseMove;
        }

        void FirmwareUpgradeMessage_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        public void SetDeviceConnection(IDeviceConnection dc)
        {
            // Must be called before the upgrade button is pressed, or the backup event carries no
            // connection.
            _deviceConnection = dc;
        }

        #region user function

        public enum PhonebookBackupState
        {
            Save,
            Upgrade,
            Cancel
        }
        #endregion

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            state = PhonebookBackupState.Cancel;
            this.Close();
        }

        private void ui_btnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            state = PhonebookBackupState.Upgrade;
            this.Close();

            // IsChecked is a nullable bool, and only an explicit true counts as checked.
            if (ui_chkPhoneBackup.IsChecked == true)
            {
                state = PhonebookBackupState.Save;

                // Phonebook backup
                PopupBackupRestoreWidget narg_PopupBaRe = new PopupBackupRestoreWidget();
                narg_PopupBaRe.Destination = WidgetEventDestination.FullPopup;
                narg_PopupBaRe.EventName = WidgetEventName.FirmwareUpdateBackupPhonebook;
                narg_PopupBaRe.BnRType = UI.Events.BackupNRestoreType.PhoneBook;
                narg_PopupBaRe.DeviceConnection = _deviceConnection;
                WidgetEventAgent.CallEvent(this, narg_PopupBaRe);
            }
        }
    }
}
