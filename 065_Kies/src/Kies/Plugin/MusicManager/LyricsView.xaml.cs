/*
 * A popup content control that puts keyboard focus on its confirm button once loaded, and hands
 * close and title requests to whoever subscribed to its Closed and TitleChange events; with no
 * subscriber, Close and SetTitle do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Plugin.MusicManager
{
    public partial class LyricsView : UserControl, IPopupFrame
    {
        public LyricsView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(LyricsView_Loaded);
        }

        private void LyricsView_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();
        }

        public event Close Closed;

        public void Close()
        {
            if (this.Closed != null)
            {
                this.Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }
    }
}
