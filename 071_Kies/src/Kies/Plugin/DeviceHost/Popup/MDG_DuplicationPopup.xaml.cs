/*
 * Offers overwrite, add-new or skip for a duplicate item and turns the checked radio button into a
 * numeric DataResult when Close is called. The result is computed only when Closed has a
 * subscriber, just before that subscriber runs, so DataResult reflects the buttons at close time
 * and otherwise keeps its previous value, starting at 0.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for MDG_DuplicationPopup.xaml
    /// </summary>
    public partial class MDG_DuplicationPopup : UserControl, IPopupFrame
    {
        public MDG_DuplicationPopup()
        {
            InitializeComponent();
        }
        #region IPopupFrame 멤버

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
                // IsChecked is bool?, so comparing with true treats null as unchecked; overwrite
                // wins if both were checked, and neither checked falls through to skip.
                if (this.ui_btn_OverWriteExisting.IsChecked == true)
                {
                    DataResult = (int)Kies.Common.Model.MDG_DuplicateType.OverWriteExisting;
                }
                else if (this.ui_btn_NewAddition.IsChecked == true)
                {
                    DataResult = (int)Kies.Common.Model.MDG_DuplicateType.NewAddition;
                }
                else
                {
                    DataResult = (int)Kies.Common.Model.MDG_DuplicateType.SkipFromSending;
                }
                Closed();
            }
        }
        public int DataResult = 0;
        public bool DialogResult { get; set; }

        #endregion
        public bool IsStart { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }

        /// <summary>
        /// Stays true until the view model copies its own value in on confirm.
        /// </summary>
        public bool IsApplyToAllChecked = true;
    }
}
