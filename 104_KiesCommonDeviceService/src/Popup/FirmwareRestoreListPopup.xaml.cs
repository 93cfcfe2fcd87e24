/*
 * A popup whose close button calls Close, which raises Closed only when a handler is attached.
 * SetTitle passes a title to TitleChange with the same guard. No code in this control sets
 * DialogResult, so the host reads false unless it assigns the value itself.
 */
using System.Windows;
using Kies.UI.Dialogs;
using System.Windows.Controls;
using Kies.Common.DeviceService.ViewModel;

namespace Kies.Common.DeviceService.Popup
{
    /// <summary>
    /// FirmwareRestoreListPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FirmwareRestoreListPopup : UserControl, IPopupFrame
    {
        public event Kies.UI.Dialogs.Close Closed;
        public System.Windows.Window Owner { get; set;}

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        private delegate void NoArgFunc();

        public FirmwareRestoreListPopup()
        {
            InitializeComponent();
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closing before a host has subscribed is a no-op rather than a NullReferenceException.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        /// <summary>
        /// Starts false, and only an outside caller can change it, because nothing in this control
        /// writes it.
        /// </summary>
        bool _dialogResult = false;
        public bool DialogResult
        {
            set
            {
                _dialogResult = value;
            }

            get
            {
                return _dialogResult;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
