/*
 * Popup asking how to handle a file that already exists. Through IPopupFrame it exposes
 * PopupResult and DialogResult for the host to read after the Closed event. Cancel records Cancel.
 * Confirm records OK and sets DialogResult true only when the overwrite option is checked. Both
 * buttons then raise Closed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Dialogs.CommonPopup
{
    public partial class FileDuplicateAlertPopup : UserControl, IPopupFrame
    {
        public FileDuplicateAlertPopup()
        {
            InitializeComponent();
        }

        public event Close Closed = null;
        public void Close()
        {
            // With no subscriber, Close returns without doing anything.
            if (this.Closed != null)
            {
                this.Closed();
            }
        }

        private bool _dialogResult = false;
        public bool DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        private MessageBoxResult _popupResult = MessageBoxResult.None;
        public MessageBoxResult PopupResult
        {
            get { return _popupResult; }
            set { _popupResult = value; }
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }

        private void ui_btnCancelClick(object sender, RoutedEventArgs e)
        {
            PopupResult = MessageBoxResult.Cancel;
            // Raises Closed directly rather than through Close, so the host must have subscribed
            // before the user can click.
            Closed();
        }

        private void ui_btnConfirmClick(object sender, RoutedEventArgs e)
        {
            PopupResult = MessageBoxResult.OK;
            // IsChecked is a nullable bool; comparing with true treats an unset (null) state like
            // unchecked.
            if (ui_rdbOverwrite.IsChecked == true)
            {
                DialogResult = true;
            }
            else
            {
                // Any other choice, or none, means the existing file is not overwritten.
                DialogResult = false;
            }
            // Both results are set before Closed is raised, so the host's handler reads the final
            // values.
            Closed();
        }
    }
}
