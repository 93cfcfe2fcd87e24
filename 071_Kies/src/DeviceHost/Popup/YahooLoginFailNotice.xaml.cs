/*
 * A popup body implementing IPopupFrame whose only action, the confirm button, closes it by
 * raising the Closed event for whatever code subscribed.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for YahooLoginFailNotice.xaml
    /// </summary>
    public partial class YahooLoginFailNotice : UserControl, IPopupFrame
    {
        public YahooLoginFailNotice()
        {
            InitializeComponent();
        }

        public event Close Closed;

        public void Close()
        {
            // Closed is raised only when a handler is attached, so without a subscriber the
            // confirm click has no effect.
            if (Closed != null)
            {
                Closed();
            }
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
        }

        private void ConfirmClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public bool DialogResult { get; set; }
    }
}
