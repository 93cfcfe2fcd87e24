/*
 * Shows a warning popup about items that sync cannot delete, for one of four data categories. The
 * constructor collapses every category panel, then reveals the one matching kind and fills its
 * count text and a shared message built from the sync target name and the category label. Both
 * buttons set DialogResult and call Close, which copies the checkbox state into AskAgainResult
 * before raising Closed, so handlers of Closed can read both results.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

using resource = Kies.Locale.Resources.Res;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// CanNotDelete has no case in the constructor's switch, so passing it leaves every panel
    /// hidden.
    /// </summary>
    public enum SyncWarningKind { CanNotDelete = 0, Contact, Schedule, Memo,Task}
    /// <summary>
    /// Interaction logic for OutlookSyncWarning.xaml
    /// </summary>
    public partial class OutlookSyncWarning : UserControl, IPopupFrame
    {
        /// <summary>
        /// Filled from the checkbox only when Close runs with a Closed subscriber; otherwise it
        /// keeps false.
        /// </summary>
        public bool AskAgainResult = false;

        public OutlookSyncWarning(String SyncTargetKind, SyncWarningKind kind, int deleteCount)
        {
            InitializeComponent();
            // Collapsing all panels first guarantees that at most one panel is visible after the
            // switch.
            ui_ContactPanel.Visibility = System.Windows.Visibility.Collapsed;
            ui_SchedulePanel.Visibility = System.Windows.Visibility.Collapsed;
            ui_MemoPanel.Visibility = System.Windows.Visibility.Collapsed;
            ui_TaskPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.DialogResult = false;

            switch (kind)
            {
                case SyncWarningKind.Contact:
                    ui_ContactPanel.Visibility = System.Windows.Visibility.Visible;
                    // deleteCount is the only format argument; the same pattern repeats for each
                    // category with its own panel, text block and label.
                    ui_ContactText.Text = String.Format(resource.msg_com_count, deleteCount);
                    ui_OulookWarning_2.Text = String.Format(resource.MSG_SyncCantDeleteSameItem, SyncTargetKind, resource.MSG_Phonebook);
                    break;
                case SyncWarningKind.Schedule:
                    ui_SchedulePanel.Visibility = System.Windows.Visibility.Visible;
                    ui_ScheduleText.Text = String.Format(resource.msg_com_count, deleteCount);
                    ui_OulookWarning_2.Text = String.Format(resource.MSG_SyncCantDeleteSameItem, SyncTargetKind, resource.MNU_Schedule);
                    break;
                case SyncWarningKind.Memo:
                    ui_MemoPanel.Visibility = System.Windows.Visibility.Visible;
                    ui_MemoText.Text = String.Format(resource.msg_com_count, deleteCount);
                    ui_OulookWarning_2.Text = String.Format(resource.MSG_SyncCantDeleteSameItem, SyncTargetKind, resource.MNU_Memo);
                    break;
                case SyncWarningKind.Task:
                    ui_TaskPanel.Visibility = System.Windows.Visibility.Visible;
                    ui_TaskText.Text = String.Format(resource.msg_com_count, deleteCount);
                    ui_OulookWarning_2.Text = String.Format(resource.MSG_SyncCantDeleteSameItem, SyncTargetKind, resource.MNU_Task);
                    break;
                // Reached by CanNotDelete or any undefined enum value: no panel is shown and
                // ui_OulookWarning_2 keeps its markup text.
                default:
                    break;
            }

        }

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
                AskAgainResult = this.ui_TextCheckbox.IsChecked.Value;
                Closed();
            }
        }

        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so the result is already in place when Closed handlers run.
            this.DialogResult = true;
            Close();
        }



        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

    }
}
