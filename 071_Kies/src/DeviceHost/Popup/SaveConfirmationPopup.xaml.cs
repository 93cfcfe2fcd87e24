using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace DeviceHost.Popup
{
    /// <summary>
    /// The Save / Don't save / Cancel prompt whose buttons SaveConfirmationPopupVM handles: each
    /// button hands the popup to its command, which keeps the answer and closes it.
    /// </summary>
    public partial class SaveConfirmationPopup : UserControl, IPopupFrame
    {
        public SaveConfirmationPopup()
        {
            InitializeComponent();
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
