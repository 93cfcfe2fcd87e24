/*
 * Code-behind for a popup control that meets the IPopupFrame contract by passing close and title
 * requests on to whatever host subscribed to its events, and by keeping a dialog result flag.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Plugin.MusicManager.Popup
{
	/// <summary>
	/// Interaction logic for SmilarSongPlaylist.xaml
	/// </summary>
    public partial class SmilarSongPlaylist : UserControl, IPopupFrame
    {
        public SmilarSongPlaylist()
        {
            this.InitializeComponent();
        }

        public event Close Closed;
        public void Close()
        {
            // With no subscriber, Close and SetTitle do nothing instead of throwing.
            if (this.Closed != null)
                this.Closed();
        }

        public bool DialogResult
        {
            get; set;
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
                this.TitleChange(title);
        }

    }

}
