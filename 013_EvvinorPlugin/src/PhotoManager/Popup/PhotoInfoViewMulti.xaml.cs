/*
 * Code-behind for the multi-selection information popup. It focuses the confirm button once loaded
 * and implements the popup frame contract, raising Closed from Close and TitleChange from SetTitle
 * when handlers exist.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Plugin.PhotoManager.Popup
{
    public partial class PhotoInfoViewMulti : UserControl, IPopupFrame
    {
        public PhotoInfoViewMulti()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PhotoInfoViewMulti_Loaded);
        }

        private void PhotoInfoViewMulti_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set on Loaded because the button exists only after InitializeComponent has
            // built the layout.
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
    }
}
