/*
 * Code-behind for a popup that moves keyboard focus to its confirm button once it has loaded, and
 * that reports closing and title changes to its host frame through the IPopupFrame events.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;
using Kies.MVVM;
using Quavilor.WitchPlaylist;


namespace Kies.Plugin.Popup
{
    public partial class ImportMusicInfo : UserControl, IPopupFrame
    {
        public ImportMusicInfo()
        {
            InitializeComponent();
            Loaded += ImportMusicInfo_Loaded;
        }

        /// <summary>
        /// Focus is set in Loaded because an element cannot take focus before it is in the visual
        /// tree.
        /// </summary>
        private void ImportMusicInfo_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();
        }

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }
    }

}
