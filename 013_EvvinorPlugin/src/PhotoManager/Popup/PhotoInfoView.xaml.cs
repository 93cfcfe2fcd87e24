/*
 * Code-behind for the single-photo information popup. It focuses the confirm button on load and
 * implements the popup frame contract: Close raises Closed, and SetTitle raises TitleChange. When
 * the popup is deactivated or moved, it hides any balloon shown by the file-name box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Plugin.PhotoManager.Popup
{
    public partial class PhotoInfoView : UserControl, IPopupFrame, IPopupFrameLocationChange, IPopupFrameDeactivated
    {
        public PhotoInfoView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PhotoInfoView_Loaded);
        }

        private void PhotoInfoView_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnConfirm.Focus();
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
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        /// <summary>
        /// The null check covers calls that arrive before InitializeComponent has created the
        /// file-name control; the flag is cleared only when the balloon is showing.
        /// </summary>
        private void CloseBalloon()
        {
            if (ui_ltb_FileName != null && ui_ltb_FileName.ShowBalloon)
            {
                ui_ltb_FileName.ShowBalloon = false;
            }
        }

        /// <summary>
        /// Deactivation and a location change both go through CloseBalloon, so the balloon does not
        /// stay behind when the popup loses focus or moves.
        /// </summary>
        public void Deactivated()
        {
            CloseBalloon();
        }

        public void LocationChange()
        {
            CloseBalloon();
        }
    }
}
