/*
 * Configures an S Memo backup or restore choice popup and returns the user's answer through
 * DialogResult and the Closed event. The constructor shows the block that fits the mode: schedule
 * or to-do, backup or restore. The type string then selects one of three variants within that
 * block. Each button handler sets DialogResult first and then calls Close, which raises Closed so
 * the host can read the result. SetTitle has no effect here.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.UI.Dialogs;

using Kies.Locale.Resources;
using Kies.Plugin.DeviceHost;

using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;
namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// smemobackuprestorepopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SmemoBackupRestorePopup : UserControl, IPopupFrame
    {
        /// <summary>
        /// Holds the answer for the host; it is false until a button handler sets it.
        /// </summary>
        private bool _dialogResult;

        /// <summary>
        /// IsSchedule picks the schedule or to-do panels and the radio-button label, and IsBackup
        /// picks backup or restore. The type must be "SmemonImage", "Snote" or "SmemoNImageNSnote";
        /// any other string changes none of the three variant panels, so they keep their XAML
        /// visibility.
        /// </summary>
        public SmemoBackupRestorePopup(bool IsBackup, bool IsSchedule, string type)
        {
            InitializeComponent();

            if (IsSchedule == true)
            {
                // In schedule mode the "only" radio button gets the schedule wording; the to-do
                // branch below gives it the to-do wording.
                ui_rdbSelectCalendarOnly.Content = Res.MNU_SelcteOnlySchedule;

                if (IsBackup == true)
                {
                    // Exactly one of the three backup variants is made visible: memo with images,
                    // S Note only, or both together.
                    switch (type)
                    {
                        case "SmemonImage":
                            ui_Backup.Visibility = Visibility.Visible;
                            ui_SNoteBackup.Visibility = Visibility.Collapsed;
                            ui_BackupInclude.Visibility = Visibility.Collapsed;
                            break;
                        case "Snote":
                            ui_Backup.Visibility = Visibility.Collapsed;
                            ui_SNoteBackup.Visibility = Visibility.Visible;
                            ui_BackupInclude.Visibility = Visibility.Collapsed;
                            break;
                        case "SmemoNImageNSnote":
                            ui_Backup.Visibility = Visibility.Collapsed;
                            ui_SNoteBackup.Visibility = Visibility.Collapsed;
                            ui_BackupInclude.Visibility = Visibility.Visible;
                            break;
                    }

                    // Hides the other three top-level blocks so only the schedule backup block
                    // remains.
                    ui_Restore.Visibility = Visibility.Collapsed;
                    ui_TodoBackup.Visibility = Visibility.Collapsed;
                    ui_TodoRestore.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Same three-way choice as the backup case, applied to the restore variant
                    // panels.
                    switch (type)
                    {
                        case "SmemonImage":
                            ui_Restore.Visibility = Visibility.Visible;
                            ui_SNoteRestore.Visibility = Visibility.Collapsed;
                            ui_RestoreInclude.Visibility = Visibility.Collapsed;
                            break;
                        case "Snote":
                            ui_Restore.Visibility = Visibility.Collapsed;
                            ui_SNoteRestore.Visibility = Visibility.Visible;
                            ui_RestoreInclude.Visibility = Visibility.Collapsed;
                            break;
                        case "SmemoNImageNSnote":
                            ui_Restore.Visibility = Visibility.Collapsed;
                            ui_SNoteRestore.Visibility = Visibility.Collapsed;
                            ui_RestoreInclude.Visibility = Visibility.Visible;
                            break;
                    }

                    // Leaves only the schedule restore block showing.
                    ui_Backup.Visibility = Visibility.Collapsed;
                    ui_TodoBackup.Visibility = Visibility.Collapsed;
                    ui_TodoRestore.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                ui_rdbSelectCalendarOnly.Content = Res.MNU_SelcteOnlySTodo;

                if (IsBackup == true)
                {
                    switch (type)
                    {
                        case "SmemonImage":
                            ui_TodoBackup.Visibility = Visibility.Visible;
                            ui_TodoSNoteBackup.Visibility = Visibility.Collapsed;
                            ui_TodoBackupInclude.Visibility = Visibility.Collapsed;
                            break;
                        case "Snote":
                            ui_TodoBackup.Visibility = Visibility.Collapsed;
                            ui_TodoSNoteBackup.Visibility = Visibility.Visible;
                            ui_TodoBackupInclude.Visibility = Visibility.Collapsed;
                            break;
                        case "SmemoNImageNSnote":
                            ui_TodoBackup.Visibility = Visibility.Collapsed;
                            ui_TodoSNoteBackup.Visibility = Visibility.Collapsed;
                            ui_TodoBackupInclude.Visibility = Visibility.Visible;
                            break;
                    }

                    // Leaves only the to-do backup block showing.
                    ui_Backup.Visibility = Visibility.Collapsed;
                    ui_Restore.Visibility = Visibility.Collapsed;
                    ui_TodoRestore.Visibility = Visibility.Collapsed;
                }
                else
                {
                    switch (type)
                    {
                        case "SmemonImage":
                            ui_TodoRestore.Visibility = Visibility.Visible;
                            ui_SNoteRestoreTodo.Visibility = Visibility.Collapsed;
                            ui_RestoreIncludeTodo.Visibility = Visibility.Collapsed;
                            break;
                        case "Snote":
                            ui_TodoRestore.Visibility = Visibility.Collapsed;
                            ui_SNoteRestoreTodo.Visibility = Visibility.Visible;
                            ui_RestoreIncludeTodo.Visibility = Visibility.Collapsed;
                            break;
                        case "SmemoNImageNSnote":
                            ui_TodoRestore.Visibility = Visibility.Collapsed;
                            ui_SNoteRestoreTodo.Visibility = Visibility.Collapsed;
                            ui_RestoreIncludeTodo.Visibility = Visibility.Visible;
                            break;
                    }

                    // Leaves only the to-do restore block showing.
                    ui_Backup.Visibility = Visibility.Collapsed;
                    ui_Restore.Visibility = Visibility.Collapsed;
                    ui_TodoBackup.Visibility = Visibility.Collapsed;
                }
            }
        }

        #region IPopupFrame 멤버

        /// <summary>
        /// Raised by Close; the host subscribes to it to learn that the popup is finished.
        /// </summary>
        public event Close Closed;

        /// <summary>
        /// Raises Closed only when a handler is attached, so closing with no subscriber does
        /// nothing.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public event SetTitle TitleChange;
        /// <summary>
        /// Does nothing; the title is neither stored nor passed to TitleChange.
        /// </summary>
        public void SetTitle(string title)
        {

        }

        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }

        #endregion

        /// <summary>
        /// Any cancel gives false.
        /// </summary>
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Picking both together always gives true.
        /// </summary>
        private void SelectTogetherClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// IsChecked is a nullable bool, so only an explicit true counts. A checked "only" option
        /// gives false, and an unchecked or indeterminate one gives true, the same answer as
        /// SelectTogetherClick.
        /// </summary>
        private void ConfirmClick(object sender, RoutedEventArgs e)
        {
            if (this.ui_rdbSelectCalendarOnly.IsChecked == true && this.ui_rdbSelectCalendarOnly.IsChecked != null)
                DialogResult = false;
            else
                DialogResult = true;

            // Called after DialogResult is set, so Closed handlers read the answer chosen above.
            Close();
        }
    }


}
