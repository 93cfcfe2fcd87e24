/*
 * Failure popup hosted by a frame through IPopupFrame. The frame listens to Closed and
 * TitleChange.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Dialogs.CommonPopup
{
    /// <summary>
    /// Popup content that tells of a failed download; OK closes its frame.
    /// </summary>
    public partial class KiesDownloadPopup : UserControl, IPopupFrame
    {
        public KiesDownloadPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by Close. With no subscriber, nothing happens.
        /// </summary>
        public event Close Closed;
        public event SetTitle TitleChange;

        public bool DialogResult { get; set; }

        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so that the frame's Closed handler already sees
            // true.
            DialogResult = true;
            Close();
        }
    }
}
