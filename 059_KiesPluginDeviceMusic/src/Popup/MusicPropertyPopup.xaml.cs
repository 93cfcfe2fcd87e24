/*
 * Frames the file-information popup for a host that listens to TitleChange and Closed; OK sets
 * DialogResult to true and then raises Closed.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceMusic.Popup
{
    /// <summary>
    /// The file information of one device music file; its DataContext is a MusicPropertyPopupVM.
    /// </summary>
    public partial class MusicPropertyPopup : UserControl, IPopupFrame
    {
        public MusicPropertyPopup()
        {
            InitializeComponent();
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set first so that a Closed handler reading it sees true.
            DialogResult = true;
            Close();
        }

        public event SetTitle TitleChange;
        public event Close Closed;

        public bool DialogResult { get; set; }

        public void SetTitle(string title)
        {
            // With no handler attached, the title is dropped.
            if (TitleChange != null)
                TitleChange(title);
        }

        public void Close()
        {
            if (Closed != null)
                Closed();
        }
    }
}
