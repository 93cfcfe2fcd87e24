/*
 * Code-behind for the restore popup that implements the popup frame contracts by forwarding close,
 * title and X-button requests to whatever subscribed to its events. It mirrors each category check
 * box into the RestoreDlgVM found in DataContext. Each check box handler writes IsDataExist on one
 * fixed position of RestoreItemProperty.RestoreContentList, from 0 for the phonebook box to 11 for
 * the etc box, so the list must hold those twelve rows in that order. Closing calls UnInitialize
 * on the view model before raising Closed.
 */
namespace Kies.Plugin.DeviceHost.Popup
{
    using Kies.Interface.Device;
    using Kies.Locale.Resources;
    using Kies.UI.Controls;
    using Kies.UI.Dialogs;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;

    public partial class RestoreDlg : UserControl, IPopupFrame, IPopupFrameXButton
    {
        /// <summary>
        /// Only stored and returned by DialogResult; nothing in this class sets it.
        /// </summary>
        private bool _dialogResult;
        public RestoreDlg()
        {
            InitializeComponent();
        }

        public event Close Closed;
        /// <summary>
        /// Does nothing at all when no handler is attached to Closed, so the view model is only
        /// uninitialized when something is listening.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                // UnInitialize is called before Closed is raised, and is skipped when DataContext
                // is not a RestoreDlgVM.
                RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
                if (vmObj != null)
                {
                    vmObj.UnInitialize();
                }
                Closed();
            }
        }

        /// <summary>
        /// A plain auto-property that nothing in this class reads or writes.
        /// </summary>
        public Window Owner { get; set; }


        public event SetTitle TitleChange;
        /// <summary>
        /// Title Change Process
        /// </summary>
        public void SetTitle(string title)
        {
            // With no TitleChange subscriber the title is dropped without error.
            if (TitleChange != null)
            {
                TitleChange(title);
            }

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

        private void ui_listbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// IsChecked is a nullable bool, so comparing with true treats both unchecked and
        /// indeterminate (null) as false. The result goes to row 0's IsDataExist, which shows or
        /// collapses that row through IsVisbleItem.
        /// </summary>
        private void PhonebookItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            // Without a RestoreDlgVM in DataContext the click only changes the check box itself.
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_PhoneBook3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[0].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[0].IsDataExist = false;
            }
        }

        /// <summary>
        /// The calendar box maps to row 1, so the list needs at least two rows or the indexer
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private void CalendarItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_Calendar3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[1].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[1].IsDataExist = false;
            }
        }

        /// <summary>
        /// SMS is row 2; the remaining handlers follow the same pattern with MMS 3, memo 4,
        /// configuration 5, email 6, bookmark 7, music 8, photo 9, video 10 and etc 11.
        /// </summary>
        private void SMSItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_SMS3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[2].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[2].IsDataExist = false;
            }
        }

        private void MMSItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_MMS3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[3].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[3].IsDataExist = false;
            }
        }

        private void MemoItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_Memo3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[4].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[4].IsDataExist = false;
            }
        }

        private void ConfigurationItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_Configuration3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[5].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[5].IsDataExist = false;
            }
        }

        private void EmailItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_Email3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[6].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[6].IsDataExist = false;
            }
        }
        private void BookmarkItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_Bookmark3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[7].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[7].IsDataExist = false;
            }
        }

        private void MusicItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_Music3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[8].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[8].IsDataExist = false;
            }
        }

        private void PhotoItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_Photo3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[9].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[9].IsDataExist = false;
            }
        }

        private void VideoItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_Video3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[10].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[10].IsDataExist = false;
            }
        }

        /// <summary>
        /// The etc box uses the last index, 11, so RestoreContentList needs at least twelve rows
        /// for this handler.
        /// </summary>
        private void EtcItemCheckBox_Click(object sender, RoutedEventArgs e)
        {
            RestoreDlgVM vmObj = this.DataContext as RestoreDlgVM;
            if (vmObj == null)
            {
                return;
            }
            if (this.chb_ETC3.IsChecked == true)
            {
                vmObj.RestoreItemProperty.RestoreContentList[11].IsDataExist = true;
            }
            else
            {
                vmObj.RestoreItemProperty.RestoreContentList[11].IsDataExist = false;
            }
        }

        public event SetXButtonEnable XButtonEnabled;
        /// <summary>
        /// Passes the enabled flag to XButtonEnabled subscribers; with none attached nothing
        /// happens.
        /// </summary>
        public void SetXButtonEnable(bool isEnabled)
        {
            if (XButtonEnabled != null)
            {
                XButtonEnabled(isEnabled);
            }
        }
    }

    /// <summary>
    /// Plain holder of three display strings for one backup or restore category; it has no logic
    /// and raises no notifications.
    /// </summary>
    public class BnRCategoryStatus
    {
        public string category;
        public string status;
        public string size;
    }

    /// <summary>
    /// Each property returns its own name as a string, giving fixed keys for state values; Sucess
    /// keeps that spelling, so any code comparing against it must match it exactly.
    /// </summary>
    public struct bnrStateStruct
    {
        public string Ready { get { return "Ready"; } }
        public string Sucess { get { return "Sucess"; } }
        public string Failed { get { return "Failed"; } }
        public string OverFlow { get { return "OverFlow"; } }
        public string Icon { get { return "Icon"; } }
    }

    /// <summary>
    /// Returns the names of RestoreContent's BnrState and IsDataExist properties as strings; of the
    /// two, only "BnrState" is passed to OnPropertyChanged by RestoreContent.
    /// </summary>
    public struct PropertyKindStruct
    {
        public string BnrState { get { return "BnrState"; } }
        public string IsDataExist { get { return "IsDataExist"; } }
    }

}
