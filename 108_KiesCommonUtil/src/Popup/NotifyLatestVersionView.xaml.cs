/*
 * Implements the popup-frame contract for the latest-version view. Close and SetTitle raise their
 * events only when a handler is attached, and DialogResult is a plain stored flag. Once the
 * control has loaded, the confirm button takes focus.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.UI.Dialogs;

namespace Kies.Common.Util.Popup
{
    /// <summary>
    /// Interaction logic for NotifyLatestVersionView.xaml
    /// </summary>
    public partial class NotifyLatestVersionView : UserControl, IPopupFrame
    {
        public NotifyLatestVersionView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(UpdateVersion_Loaded);
        }


        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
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
        private void UpdateVersion_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives the confirm button keyboard focus, so the keyboard acts on it without a click
            // first.
            ui_btnConfirm.Focus();
        }
    }
}
