/*
 * Popup frame with no handlers of its own: it only exposes the IPopupFrame members, raising Closed
 * and TitleChange when subscribers exist, plus an Owner window and a DialogResult that starts
 * false.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace DeviceHost.Popup
{
    public partial class SelectTransferSyncAccountPopUp : UserControl, IPopupFrame
    {
        public SelectTransferSyncAccountPopUp()
        {
            InitializeComponent();
        }

        public event Close Closed;

        public void Close()
        {
            // Without subscribers, Close and SetTitle do nothing.
            if (Closed != null)
            {
                Closed();
            }
        }

        public Window Owner { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        private bool _dialogResult = false;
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
    }
}
