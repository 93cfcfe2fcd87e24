/*
 * Asks a yes-or-no question: Yes stores true and No stores false in DialogResult. Each button then
 * calls Close, which raises Closed only when a handler is attached.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Common.DeviceService.Popup
{
    /// <summary>
    /// WifiAutoConnectNotiPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WiFiAutoConnectNotiPopup : UserControl, IPopupFrame
    {
        public event Kies.UI.Dialogs.Close Closed;

        public WiFiAutoConnectNotiPopup()
        {
            InitializeComponent();
        }

        private void ui_buttonYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void ui_buttonNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        /// <summary>
        /// Unlike Close, this raises TitleChange without a null check, so calling it before a host
        /// subscribes throws NullReferenceException.
        /// </summary>
        public void SetTitle(string title)
        {
            TitleChange(title);
        }

        /// <summary>
        /// Starts false, which is what the host reads if Close is called without Yes or No being
        /// clicked.
        /// </summary>
        bool _DialogResult = false;
        public bool DialogResult
        {
            set
            {
                _DialogResult = value;
            }

            get
            {
                return _DialogResult;
            }
        }
    }
}
