/*
 * Popup frame that asks whether to install the photo editor. It mirrors the Evvinor Collage
 * install popup, except that the application name comes from the localized MSG_PhotoEditor
 * resource. Install and Cancel set DialogResult to true or false and then call Close, which raises
 * Closed. SetTitle forwards a title to TitleChange subscribers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Plugin.PhotoManager.Popup
{
    public partial class PhotoEditorInstallPopup : UserControl, IPopupFrame
    {
        public PhotoEditorInstallPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PhotoEditorInstallPopup_Loaded);
        }

        /// <summary>
        /// Runs on Loaded, once InitializeComponent has built the text blocks; the localized
        /// product name fills the placeholder of both format strings.
        /// </summary>
        private void PhotoEditorInstallPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_tbkInstallGuide.Text = string.Format(Locale.Resources.Res.MSG_UseThisValue, Locale.Resources.Res.MSG_PhotoEditor);
            ui_tbkConfirmInstall.Text = string.Format(Locale.Resources.Res.MSG_WantToInstallApplication, Locale.Resources.Res.MSG_PhotoEditor);
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so the choice already holds when the Closed event
            // fires.
            this.DialogResult = false;
            this.Close();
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

        private void ui_btnInstall_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
