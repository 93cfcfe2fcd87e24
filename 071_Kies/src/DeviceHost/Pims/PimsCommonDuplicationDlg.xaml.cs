using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using DeviceHost.Popup;

namespace DeviceHost.Pims
{
    /// <summary>
    /// Asks what to do with an item that the target already holds (overwrite it, add the item as a
    /// new one, or leave it out), and whether the answer holds for every later duplicate. Written
    /// from the PIMS workspaces that show it: they set the data category and the item's text, show
    /// it in a popup frame and read Result, Option and IsApplyAll.
    /// </summary>
    public partial class PimsCommonDuplicationDlg : UserControl, IPopupFrame
    {
        /// <summary>OK when confirmed; Cancel when cancelled or closed otherwise.</summary>
        public MessageBoxResult Result { get; set; }

        /// <summary>The chosen option; starts as the option of the previous answer.</summary>
        public DuplicateOption Option { get; set; }

        public bool IsApplyAll { get; set; }

        /// <summary>The kind of data in question (contact, schedule, task, memo, ...), named in the question.</summary>
        public PROFILECATEGORY_DEVICE DeviceProfileCategory { get; set; }

        /// <summary>The duplicated item as shown to the user.</summary>
        public string DataContentString { get; set; }

        public PimsCommonDuplicationDlg(DuplicateOption option)
        {
            InitializeComponent();
            this.Result = MessageBoxResult.Cancel;
            this.Option = option;
            this.Loaded += new RoutedEventHandler(PimsCommonDuplicationDlg_Loaded);
        }

        private void PimsCommonDuplicationDlg_Loaded(object sender, RoutedEventArgs e)
        {
            string contentName = GetContentName(this.DeviceProfileCategory);
            this.ui_tbDuplicateContent.Text = String.Format(Res.MSG_PIMS_AlaramDuplicate, this.DataContentString, contentName);
            this.ui_rdbOverWrite.Content = String.Format(Res.MSG_PIMS_Overwrite, contentName);
            this.ui_rdbAdd.Content = String.Format(Res.MSG_PIMS_Add, contentName);
            this.ui_rdbExclude.Content = String.Format(Res.MSG_PIMS_Exclude, contentName);
            this.ui_chkApplyAll.Content = Res.MNU_ApplyToAll;
            this.ui_btnConfirm.Content = Res.MNU_Confirm;
            this.ui_btnCancel.Content = Res.MNU_Cancel;

            this.ui_rdbOverWrite.IsChecked = this.Option == DuplicateOption.OverWrite;
            this.ui_rdbAdd.IsChecked = this.Option == DuplicateOption.Add;
            this.ui_rdbExclude.IsChecked = this.Option == DuplicateOption.Exclude;
            this.ui_chkApplyAll.IsChecked = this.IsApplyAll;
        }

        private static string GetContentName(PROFILECATEGORY_DEVICE category)
        {
            switch (category)
            {
                case PROFILECATEGORY_DEVICE.PHONEBOOK:
                    return Res.MNU_Contact;
                case PROFILECATEGORY_DEVICE.SCHEDULE:
                    return Res.MNU_Calendar;
                case PROFILECATEGORY_DEVICE.TASK:
                    return Res.MNU_Task;
                case PROFILECATEGORY_DEVICE.MEMO:
                    return Res.MNU_Memo;
                default:
                    return Res.MNU_Diary;
            }
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_rdbOverWrite.IsChecked == true)
                this.Option = DuplicateOption.OverWrite;
            else if (this.ui_rdbAdd.IsChecked == true)
                this.Option = DuplicateOption.Add;
            else if (this.ui_rdbExclude.IsChecked == true)
                this.Option = DuplicateOption.Exclude;
            else
                this.Option = DuplicateOption.None;
            this.IsApplyAll = this.ui_chkApplyAll.IsChecked == true;
            this.Result = MessageBoxResult.OK;
            this.DialogResult = true;
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.DialogResult = false;
            Close();
        }

        #region IPopupFrame member

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        public bool DialogResult { get; set; }

        #endregion
    }
}
